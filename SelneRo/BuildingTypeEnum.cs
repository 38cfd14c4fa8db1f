
public enum BuildingTypeEnum
{
    /// <summary>
    /// Values are implicit, None 0 to Institute 9; inserting a member renumbers every later one.
    /// </summary>
    None,
    /// <summary>总部</summary>
    Base,
    /// <summary>科技中心</summary>
    TechnologyCenter,
    /// <summary>索敌中心</summary>
    Search,
    /// <summary>生命圣殿</summary>
    Temple,
    /// <summary>DNA实验中心</summary>
    DNALaboratory,
    /// <summary>城墙</summary>
    Fortress,
    /// <summary>竞技场</summary>
    Arena,
    /// <summary>仓库</summary>
    Warehouse,
    /// <summary>研究所</summary>
    Institute
}
