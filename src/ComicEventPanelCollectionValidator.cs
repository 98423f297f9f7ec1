/*
 * Holds a list of validation ids and a list of integer values, with no behavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComicEventPanelCollectionValidator : MonoBehaviour 
{
	public List<string> ValidationIds;
	public List<int> ValidationValues;
}
