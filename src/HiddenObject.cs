/// <summary>
/// One entry of a level's list: a name and the bracketed ids of every item with that name, e.g.
/// "[3][7]".
/// </summary>
public class HiddenObject
{
    public string IDs = string.Empty;
    public string Text = string.Empty;
    public HiddenObjectState HOState = HiddenObjectState.NotInList;
}
