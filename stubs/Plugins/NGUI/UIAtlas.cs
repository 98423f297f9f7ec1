// Replacement for the NGUI UI library's UIAtlas, written from the game's callers: a plain reference holder.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
