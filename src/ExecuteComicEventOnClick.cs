/*
 * When OnClick is sent to this object, runs each non-null event in list order; a null or empty
 * list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExecuteComicEventOnClick : MonoBehaviour
{
    public List<ComicPanelEvent> Events;

    void OnClick()
    {
        if (Events != null && Events.Count > 0)
        {
            foreach (ComicPanelEvent comicPanelEvent in Events)
            {
                if (comicPanelEvent != null)
                {
                    comicPanelEvent.Execute();
                }
            }
        }
    }
}
