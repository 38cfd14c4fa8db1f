using System;
using System.Collections.Generic;
using SelneRo.Fight.Model;
using SelneRo.IO.Model;
using ZStart.Core.Common;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Util;

/// <summary>
/// The game's configuration: the config files parsed by the proxy, the game's config items, and
/// the lookups into them.
/// </summary>
public class ConfigContext
{
    private static ConfigContext _instance;

    public static ConfigContext Instance
    {
        get
        {
            if (_instance == null) new ConfigContext().Load();
            return _instance;
        }
    }

    public ConfigProxy proxy = new ConfigProxy();

    private readonly Dictionary<GameConfigEnum, string> items = new Dictionary<GameConfigEnum, string>();

    /// <summary>
    /// Loads the config of the Data folder: each file Config/&lt;type&gt;.xml of a config file type, and
    /// the game's config items of Config/GameConfig.xml (&lt;item type="..." value="..."/&gt;).
    /// </summary>
    public void Load()
    {
        _instance = this;
        foreach (ConfigFileTypeEnum type in Enum.GetValues(typeof(ConfigFileTypeEnum)))
        {
            string text = StringUtil.GetTextByPath("Config/" + type);
            if (string.IsNullOrEmpty(text)) continue;
            // A local map reads its level files from Config/ too, as the path lists do their prop and skill files.
            if (type == ConfigFileTypeEnum.PVEMap) proxy.ParsePVEMapConfig(text, true);
            else if (type == ConfigFileTypeEnum.PropsPath) proxy.ParsePropPathConfig(text, true);
            else if (type == ConfigFileTypeEnum.SkillsPath) proxy.ParseSkillPathConfig(text, true);
            else proxy.AddFirstFile(type.ToString(), type, text);
        }
        proxy.ParseAllFile();
        string config = StringUtil.GetTextByPath("Config/GameConfig");
        if (string.IsNullOrEmpty(config)) return;
        foreach (XMLNode node in new XMLReader(config).GetNodeList("item"))
        {
            items[(GameConfigEnum)Enum.Parse(typeof(GameConfigEnum), node.GetAttribute("type"))] = node.GetAttribute("value");
        }
    }

    /// <summary>
    /// The value of a config item, or an empty string.
    /// </summary>
    public string GetConfigItem(GameConfigEnum type)
    {
        string value;
        return items.TryGetValue(type, out value) ? value : string.Empty;
    }

    public VIPInfo GetVIPInfo(int grade)
    {
        return proxy.vips == null ? default(VIPInfo) : proxy.vips.Find(info => info.grade == grade);
    }

    /// <summary>
    /// How many VIP levels there are.
    /// </summary>
    public int GetVIPMax()
    {
        return proxy.vips == null ? 0 : proxy.vips.Count;
    }

    public PropAttributeModel GetPropAttribute(long id)
    {
        return proxy.propCollection.GetAttribute(id);
    }

    public PropAttributeModel GetPropAttribute(long id, PropType type)
    {
        return proxy.propCollection.GetAttribute(id, type);
    }

    public SkillModel GetSkillInfo(long templet)
    {
        return proxy.skillList.Find(skill => skill.templet == templet);
    }

    public SkillAttributeModel GetSkillAttribute(long id)
    {
        foreach (SkillModel skill in proxy.skillList)
        {
            SkillAttributeModel level = skill.attributes.Find(attribute => attribute.ID == id);
            if (level != null) return level;
        }
        return null;
    }

    /// <summary>
    /// The level of a skill template with that grade.
    /// </summary>
    public SkillAttributeModel GetSkillAttribute(long templet, int grade)
    {
        SkillModel skill = GetSkillInfo(templet);
        return skill == null ? null : skill.attributes.Find(attribute => attribute.grade == grade);
    }

    /// <summary>
    /// The first level of the first skill of that type.
    /// </summary>
    public SkillAttributeModel GetSkillByType(SkillType type)
    {
        SkillModel skill = proxy.skillList.Find(s => s.type == type);
        return skill == null || skill.attributes.Count == 0 ? null : skill.attributes[0];
    }

    public CorpsUpModel GetCorpsUp(int grade)
    {
        return proxy.corpsUpList == null ? null : proxy.corpsUpList.Find(up => up.ID == grade);
    }

    public AbilityEffectModel GetAbilityEffect(long id)
    {
        return proxy.abilityEffects == null ? null : proxy.abilityEffects.Find(effect => effect.ID == id);
    }

    /// <summary>
    /// The dungeon map of a world node.
    /// </summary>
    public MapFBInfo GetMapFBInfo(int node)
    {
        return proxy.mapFBs == null ? default(MapFBInfo) : proxy.mapFBs.Find(info => info.node == node);
    }

    public SceneInfo GetSceneByID(int id)
    {
        return proxy.sceneList == null ? default(SceneInfo) : proxy.sceneList.Find(info => info.id == id);
    }

    public BundleModel GetBundleByID(int id)
    {
        return proxy.bundleList.Find(bundle => bundle.ID == id);
    }

    public NPCAttributeModel GetNPCAttribute(long id)
    {
        foreach (NPCModel npc in proxy.NPCs)
        {
            NPCAttributeModel age = npc.GetNPC(id);
            if (age != null) return age;
        }
        return null;
    }

    /// <summary>
    /// The NPC that has an age with that id.
    /// </summary>
    public NPCModel GetNPCModel(long id)
    {
        return proxy.NPCs.Find(npc => npc.GetNPC(id) != null);
    }

    public RaceInfo GetRaceByType(ActorRaceType type)
    {
        return proxy.raceList == null ? default(RaceInfo) : proxy.raceList.Find(info => info.type == type);
    }

    public LevelModel GetPVELevelByID(long id)
    {
        foreach (MapModel map in proxy.mapList)
        {
            LevelModel level = map.GetLevelByID(id);
            if (level != null) return level;
        }
        return null;
    }
}
