// Replacement for the NGUI UI library's UIDragDropContainer, written from the game's callers: a drop target that
// takes dragged items as children (of reparentTarget when set).
using UnityEngine;

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}
