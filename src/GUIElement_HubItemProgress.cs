/// <summary>
/// A category heading in the hub profile's progress list; the list's rows go under its
/// "ItemListCategory" child.
/// </summary>
public class GUIElement_HubItemProgress : GUIElement_Base
{
}
