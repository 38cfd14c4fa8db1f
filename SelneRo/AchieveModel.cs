using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Model;

/// <summary>
/// An achievement of the config: its conditions (key, value) and the attributes it gives.
/// </summary>
public class AchieveModel : ZDataBase
{
    public string description = string.Empty;
    public AchieveTypeEnum type;
    public Dictionary<int, int> conditions = new Dictionary<int, int>();
    public AttributeModel attribute = new AttributeModel();

    public void AddCondition(int key, int value)
    {
        conditions[key] = value;
    }
}
