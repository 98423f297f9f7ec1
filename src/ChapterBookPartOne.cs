/*
 * Subclass whose OnMouseUp override only forwards to the base, so it behaves exactly like
 * ChapterBook.
 */
using UnityEngine;

public class ChapterBookPartOne : ChapterBook
{
	public ChapterBookPartOne() {
	}
	public override void OnMouseUp()
	{
		base.OnMouseUp();
	}
}
