/// <summary>
/// Starts the main share event's slide-out on this component, then finishes.
/// </summary>
public class ShareComicEventClose : ComicPanelEvent {
    public ShareComicEvent mainEvent;

    public override void Execute() {
        StartCoroutine(mainEvent.FadeOutButton());
        Finished = true;
    }
}
