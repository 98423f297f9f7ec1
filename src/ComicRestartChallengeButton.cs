/*
 * Invokes the RestartClicked action, if assigned, when OnClick is received.
 */
using System;
using UnityEngine;

public class ComicRestartChallengeButton : MonoBehaviour
{
    public Action RestartClicked;

    private void OnClick()
    {
        if (RestartClicked != null) RestartClicked();
    }
}
