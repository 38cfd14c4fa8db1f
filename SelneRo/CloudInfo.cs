
/// <summary>
/// Holds an asset path together with two integer values, preBuild and preGrade.
/// </summary>
public struct CloudInfo
{
    public string assetPath;
    public int preBuild;
    public int preGrade;
}
