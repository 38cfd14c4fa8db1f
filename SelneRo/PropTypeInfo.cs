/// <summary>
/// A prop type of the config: its name, icon and, for a sub type, the skill template it brings.
/// </summary>
public class PropTypeInfo
{
    public int id;
    public string name = string.Empty;
    public string icon = string.Empty;
    public int skillTemplet;
}
