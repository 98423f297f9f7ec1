/*
 * Runs once to enable or disable a collider, then finishes.
 */
using UnityEngine;

public class SetColliderState : ComicPanelEvent {
    public Collider Collider;
    public bool State;
    public override void Execute() {
        if (Started)
            return;

        Started = true;

        Collider.enabled = State;
        if (State) {
            UIButton uiButton = Collider.gameObject.GetComponent<UIButton>();
            // On enabling, the button's OnEnable handlers run again; DontRequireReceiver avoids an
            // error when nothing handles it.
            uiButton.SendMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
        }

        Finish();
    }
}
