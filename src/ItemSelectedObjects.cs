/// <summary>
/// The equipment screen's display of the selected item: its name, description and the glow moved
/// onto the selected slot.
/// </summary>
public class ItemSelectedObjects : InstancedMonoBehaviour<ItemSelectedObjects>
{
    public UILabel Name;
    public UILabel Description;
    public UISprite SelectedItemGlow;
}
