/*
 * Base for dialogue sources; each subclass chooses the next line to play.
 */
using UnityEngine;

public abstract class NegotiateData : MonoBehaviour
{
	public abstract NegotiateLine GetLine();
}
