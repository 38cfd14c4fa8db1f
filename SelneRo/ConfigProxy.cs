/*
 * Collects XML configuration entries in two ordered lists and turns them into the game models
 * exposed by the getters. Each entry carries a short name, a full path, a type, its text and a
 * parent ID. ParseAllFile walks the first list and then the second list, and ParseFile sends each
 * entry to an XMLParserUtil routine according to its type. Most results replace the stored field;
 * props and skills are appended, and level files patch levels inside maps that were already built.
 * Path index files (props, PVE maps) add more entries to the lists: local ones carry text read at
 * once, remote ones carry empty text.
 */
using System.Collections.Generic;
using System;
using ZStart.Core;
using ZStart.Core.Model;
using ZStart.Core.Manager;
using ZStart.Core.Common;
using LitJson;
using ZStart.Core.Util;
using SelneRo.IO;
using SelneRo.IO.Model;
using SelneRo.Fight.Model;

public class ConfigProxy : GameBaseProxy
{
    /// <summary>
    /// Stays null until an entry of type TestData is parsed.
    /// </summary>
    public TestDataModel testData = null;
    private List<EffectInfo> _effectList;
    private List<AudioInfo> _audioList;
    private List<AssetInfo> _assetList;
    private List<MapModel> _mapList;
    private List<SceneInfo> _sceneList;
    private List<TaskModel> _taskList;
    private StoreModel _store;
    private List<BundleModel> _bundleList;
    private List<AchieveModel> _achieveList;
    private List<AttributeModel> _recruitAwards;
    private List<SkillRelationInfo> _skillRelations;
    public NPCSkinModel npcSkin;
    private List<AbilityEffectModel> _abilityEffects;
    private List<ActionEffectModel> _actorEffects;
    private List<RaceInfo> _raceList;
    private PopMapModel _popMap;
    private GuideModel _guide;
    private PropCollectionModel _propCollection;
    private List<SkillModel> _skillList;
    private List<MapFBInfo> _mapFBs;
    private BuildingModel _homeCity;
    private List<NPCModel> _npcList;
    private List<MaterialComposeInfo> _materialList;
    private List<VIPInfo> _vipList;
    private List<ADImageInfo> _adImages;
    private List<PropExchangeInfo> _propExchanges;
    private StoryModel _story;
    private List<MatrixSlotInfo> _matrixSlots;
    private List<CorpsUpModel> _corpsUpList;
    private WorldModel _world;
    private PropTypesModel _propTypes;
    private PopEffectModel _popEffect;
    private MissionModel _mission;
    /// <summary>
    /// Holds the entries queued with first == false; ParseAllFile parses them after every entry in
    /// _firstFiles.
    /// </summary>
    private List<ConfigFileInfo> _secondFiles;
    private List<ConfigFileInfo> _firstFiles;

    /// <summary>
    /// Only some collections are created here. Effects, audio, assets, scenes, tasks, store, VIP,
    /// races, guide, story and the other unlisted fields stay null until their file type is parsed,
    /// so their getters return null before ParseAllFile.
    /// </summary>
    public ConfigProxy()
    {
        _secondFiles = new List<ConfigFileInfo>();
        _firstFiles = new List<ConfigFileInfo>();
        _mapList = new List<MapModel>();
        _bundleList = new List<BundleModel>();
        _propCollection = new PropCollectionModel();
        _skillList = new List<SkillModel>();
        _achieveList = new List<AchieveModel>();
        _skillRelations = new List<SkillRelationInfo>();
        _materialList = new List<MaterialComposeInfo>();
        _propExchanges = new List<PropExchangeInfo>();
        npcSkin = new NPCSkinModel();
        _world = new WorldModel();
        _npcList = new List<NPCModel>();
        _corpsUpList = new List<CorpsUpModel>();
    }

    public List<EffectInfo> effectList
    {
        get { return this._effectList; }
    }

    public List<AudioInfo> audioList
    {
        get { return this._audioList; }
    }

    public List<AssetInfo> assetList
    {
        get { return this._assetList; }
    }

    public List<MapModel> mapList
    {
        get { return this._mapList; }
    }

    public List<SceneInfo> sceneList
    {
        get { return this._sceneList; }
    }

    public List<TaskModel> taskList
    {
        get { return this._taskList; }
    }

    public StoreModel store
    {
        get { return this._store; }
    }

    public List<BundleModel> bundleList
    {
        get { return this._bundleList; }
    }

    public List<AchieveModel> achieveList
    {
        get { return this._achieveList; }
    }

    public List<AttributeModel> recruitAwards
    {
        get { return this._recruitAwards; }
    }

    public List<SkillRelationInfo> skillRelations
    {
        get { return this._skillRelations; }
    }

    public List<AbilityEffectModel> abilityEffects
    {
        get { return this._abilityEffects; }
    }

    public List<ActionEffectModel> actorEffects
    {
        get { return this._actorEffects; }
    }

    public List<RaceInfo> raceList
    {
        get { return this._raceList; }
    }

    public PopMapModel popMap
    {
        get { return _popMap; }
    }

    public GuideModel guide
    {
        get { return _guide; }
    }

    public PropCollectionModel propCollection
    {
        get { return this._propCollection; }
    }

    public List<SkillModel> skillList
    {
        get { return this._skillList; }
    }

    public List<MapFBInfo> mapFBs
    {
        get { return _mapFBs; }
    }

    public BuildingModel homeCity
    {
        get { return _homeCity; }
    }

    public List<NPCModel> NPCs
    {
        get { return this._npcList; }
    }

    public List<MaterialComposeInfo> matComposeList
    {
        get { return _materialList; }
    }

    public List<VIPInfo> vips
    {
        get { return _vipList; }
    }

    public List<ADImageInfo> ADImages
    {
        get { return _adImages; }
    }

    public ADImageInfo randomADImage
    {
        get
        {
            // UnityEngine.Random.Range with int bounds excludes the maximum, so for 5 images the
            // index is 0 to 4. The list must already have been parsed and must not be empty: if it
            // was never parsed the field is null, and if it is empty the index 0 is out of range.
            int index = UnityEngine.Random.Range(0, _adImages.Count);
            return _adImages[index];
        }
    }

    public List<PropExchangeInfo> propExchanges
    {
        get { return this._propExchanges; }
    }

    public StoryModel story
    {
        get { return _story; }
    }

    public List<MatrixSlotInfo> matrixSlots
    {
        get { return this._matrixSlots; }
    }

    public List<CorpsUpModel> corpsUpList
    {
        get { return this._corpsUpList; }
    }

    public WorldModel world
    {
        get { return this._world; }
    }

    public PropTypesModel propTypes
    {
        get { return this._propTypes; }
    }

    public PopEffectModel popEffect
    {
        get { return this._popEffect; }
    }

    public MissionModel mission
    {
        get { return this._mission; }
    }

    //保存服务器所有xml数据
    public void AddFile(ConfigFileInfo info, bool first)
    {
        // Duplicates are judged by short name within the chosen list only. An entry whose name
        // already exists there is dropped silently, and the same name may still appear once in
        // each list.
        if (first)
        {
            if (!HasSameFile(info.name, true))
            {
                _firstFiles.Add(info);
            }
        }
        else
        {
            if (!HasSameFile(info.name, false))
            {
                _secondFiles.Add(info);
            }
        }
    }

    /// <summary>
    /// Builds the entry from a config-relative path without an extension. The short name keeps only
    /// the text after the last '/', and the full path is rooted at Assets/Resources/Config with
    /// ".xml" added.
    /// </summary>
    public void AddFile(string path, ConfigFileTypeEnum type, string text, bool first, long parent)
    {
        ConfigFileInfo file = new ConfigFileInfo();
        file.type = type;
        string[] strs = path.Split('/');
        // Example: path "prop/sword" gives name "sword" and full path
        // "Assets/Resources/Config/prop/sword.xml". A path with no '/' is its own name. Two paths
        // that share a last segment, such as "a/sword" and "b/sword", collide, so the second is
        // skipped by AddFile.
        file.name = strs[strs.Length - 1];
        file.fullPath = "Assets/Resources/Config/" + path + ".xml";
        file.text = text;
        file.parent = parent;
        AddFile(file, first);
    }

    public void AddFirstFile(string path, ConfigFileTypeEnum type, string text)
    {
        AddFile(path, type, text, true, 0);
    }

    public void AddFirstFile(string path, ConfigFileTypeEnum type, string text, long parent)
    {
        AddFile(path, type, text, true, parent);
    }

    /// <summary>
    /// Second-list entries start with empty text. Their content has to be supplied before
    /// ParseAllFile, for example through UpdateFileByPath, or the parser receives an empty string.
    /// </summary>
    public void AddSecondFile(string path, ConfigFileTypeEnum type, long parent)
    {
        AddFile(path, type, string.Empty, false, parent);
    }

    public void AddSecondFile(string path, ConfigFileTypeEnum type)
    {
        AddFile(path, type, string.Empty, false, 0);
    }

    /// <summary>
    /// Defaults to the first list.
    /// </summary>
    public void AddFile(ConfigFileInfo info)
    {
        AddFile(info, true);
    }

    /// <summary>
    /// Matches on the short name only, unlike GetFileByPath, which also accepts a full path. A full
    /// path therefore matches here only for entries whose name was set to that path, as
    /// UpdateFileByPath does.
    /// </summary>
    public bool HasSameFile(string path, bool first)
    {
        List<ConfigFileInfo> list = null;
        if (first)
        {
            list = _firstFiles;
        }
        else
        {
            list = _secondFiles;
        }

        for (int i = 0; i < list.Count; ++i)
        {
            ConfigFileInfo file = list[i];
            if (file.name == path)
            {
                return true;
            }
        }

        return false;
    }

    public ConfigFileInfo GetFileByPath(string path, bool first)
    {
        List<ConfigFileInfo> list = null;
        if (first)
        {
            list = _firstFiles;
        }
        else
        {
            list = _secondFiles;
        }

        for (int i = 0; i < list.Count; ++i)
        {
            ConfigFileInfo file = list[i];
            // Either form finds an entry, so "sword" and "Assets/Resources/Config/prop/sword.xml"
            // both return the entry added for "prop/sword". The first match in list order wins.
            if (file.name == path || file.fullPath == path)
            {
                return file;
            }
        }
        // On a miss this returns a fresh default object rather than null. Callers tell a miss
        // apart by checking whether name or fullPath equals the path they asked for.
        return new ConfigFileInfo();
    }

    public void UpdateFileByPath(string path, string text, bool first)
    {
        ConfigFileInfo info = GetFileByPath(path, first);
        // The lookup matches on name or fullPath. A stored entry matching either is updated in
        // place; otherwise a new entry is built with name and fullPath both set to path.
        if (info.name != path && info.fullPath != path)
        {
            // The new entry gets only name, full path and text. Its type and parent keep their
            // defaults, and later AddFile calls with the short name will not detect it as a
            // duplicate, because its name is the whole path.
            info = new ConfigFileInfo();
            info.name = path;
            info.fullPath = path;
            info.text = text;
            AddFile(info, first);
        }
        else
        {
            info.text = text;
        }
    }

    /// <summary>
    /// Parsing runs in list order, so files that others depend on must be queued first. Level files
    /// only patch levels that a PVE map file has already created.
    /// </summary>
    public void ParseAllFile()
    {
        // The loop bound reads Count on every pass. Entries that ParseFile appends to the same
        // list while the loop runs, such as local level or prop files queued by an index file, are
        // therefore also parsed in this same call.
        for (int k = 0; k < _firstFiles.Count; ++k)
        {
            ConfigFileInfo info = _firstFiles[k];
            ParseFile(info.parent, info.type, info.text);
        }
        for (int i = 0; i < _secondFiles.Count; ++i)
        {
            ConfigFileInfo info = _secondFiles[i];
            ParseFile(info.parent, info.type, info.text);
        }
    }

    /// <summary>
    /// The node argument is not used; the level is found by ID alone. Maps are searched in order,
    /// and only the first level with a matching ID receives the copied values. A null parse result,
    /// or an ID found in no map, changes nothing.
    /// </summary>
    private void UpdateLevel(long node, LevelModel model)
    {
        if (model == null)
        {
            return;
        }
        for (int i = 0; i < _mapList.Count; ++i)
        {
            LevelModel level = _mapList[i].GetLevelByID(model.ID);
            if (level != null)
            {
                level.Copy(model);
                break;
            }
        }
    }

    /// <summary>
    /// Most cases overwrite their field, so if two files share a type, the one parsed later wins.
    /// Prop and Skill accumulate across files instead, and Level updates existing map data. A type
    /// with no case here is ignored.
    /// </summary>
    private void ParseFile(long parent, ConfigFileTypeEnum type, string text)
    {
        switch (type)
        {
            case ConfigFileTypeEnum.Audio:
                _audioList = XMLParserUtil.ParseAudioConfig(text);
                break;
            case ConfigFileTypeEnum.Effect:
                _effectList = XMLParserUtil.ParseEffectConfig(text);
                break;
            case ConfigFileTypeEnum.Level:
                UpdateLevel(parent, XMLParserUtil.ParseLevelConfig(text));
                break;
            case ConfigFileTypeEnum.Prop:
                // Each prop file adds into the shared collection instead of replacing it, so many
                // prop files merge into one collection.
                _propCollection.AddProp(XMLParserUtil.ParsePropConfig(text));
                break;
            case ConfigFileTypeEnum.Task:
                _taskList = XMLParserUtil.ParseTaskConfig(text);
                break;
            case ConfigFileTypeEnum.VIP:
                _vipList = XMLParserUtil.ParseVIPConfig(text);
                break;
            case ConfigFileTypeEnum.Store:
                _store = XMLParserUtil.ParseStoreConfig(text);
                break;
            case ConfigFileTypeEnum.Bundle:
                // The bundle parse also receives the server version held in
                // IOContext.HTTP_SERVER_VERSION.
                _bundleList = XMLParserUtil.ParseBundleConfig(text, IOContext.HTTP_SERVER_VERSION);
                break;
            case ConfigFileTypeEnum.PropsPath:
                // Index files seen during parsing are treated as remote, so the prop and map files
                // they list go to the second list with empty text.
                ParsePropPathConfig(text, false);
                break;
            case ConfigFileTypeEnum.PVEMap:
                ParsePVEMapConfig(text, false);
                break;
            case ConfigFileTypeEnum.Scene:
                _sceneList = XMLParserUtil.ParseSceneConfig(text);
                break;
            case ConfigFileTypeEnum.AbilityEffect:
                _abilityEffects = XMLParserUtil.ParseAbilityEffectConfig(text);
                break;
            case ConfigFileTypeEnum.ActorEffect:
                _actorEffects = XMLParserUtil.ParseActorEffectConfig(text);
                break;
            case ConfigFileTypeEnum.Race:
                _raceList = XMLParserUtil.ParseRaceConfig(text);
                break;
            case ConfigFileTypeEnum.TestData:
                this.testData = XMLParserUtil.ParseTestConfig(text);
                break;
            case ConfigFileTypeEnum.Skill:
                // A null skill result is skipped. Any other result is appended, so skills from
                // many files collect in one list.
                SkillModel skillModel = XMLParserUtil.ParseSkillConfig(text);
                if (skillModel != null)
                {
                    _skillList.Add(skillModel);
                }
                break;
            case ConfigFileTypeEnum.NPCSkin:
                this.npcSkin = XMLParserUtil.ParseNPCSkinConfig(text);
                break;
            case ConfigFileTypeEnum.Achieve:
                _achieveList = XMLParserUtil.ParseAchieveConfig(text);
                break;
            case ConfigFileTypeEnum.PropTypes:
                _propTypes = XMLParserUtil.ParsePropTypesConfig(text);
                break;
            case ConfigFileTypeEnum.PopCell:
                _popEffect = XMLParserUtil.ParsePopCellConfig(text);
                break;
            case ConfigFileTypeEnum.HomeCity:
                _homeCity = XMLParserUtil.ParseHomeCityConfig(text);
                break;
            case ConfigFileTypeEnum.NPC:
                _npcList = XMLParserUtil.ParseNPCConfig(text);
                break;
            case ConfigFileTypeEnum.World:
                _world = XMLParserUtil.ParseWorldConfig(text);
                break;
            case ConfigFileTypeEnum.CorpsUp:
                _corpsUpList = XMLParserUtil.ParseCorpsUpConfig(text);
                break;
            case ConfigFileTypeEnum.Assets:
                _assetList = XMLParserUtil.ParseAssetsConfig(text);
                break;
            case ConfigFileTypeEnum.MatrixSlot:
                _matrixSlots = XMLParserUtil.ParseMatrixSlotConfig(text);
                break;
            case ConfigFileTypeEnum.PopTemplet:
                _popMap = XMLParserUtil.ParsePopTemplets(text);
                break;
            case ConfigFileTypeEnum.Guide:
                _guide = XMLParserUtil.ParseGuideConfig(text);
                break;
            case ConfigFileTypeEnum.ADImages:
                _adImages = XMLParserUtil.ParseADImages(text);
                break;
            case ConfigFileTypeEnum.Mission:
                _mission = XMLParserUtil.ParseMissionConfig(text);
                break;
            case ConfigFileTypeEnum.Story:
                _story = XMLParserUtil.ParseStoryConfig(text);
                break;
            case ConfigFileTypeEnum.MapFB:
                _mapFBs = XMLParserUtil.ParseMapFBConfig(text);
                break;
        }
    }

    /// <summary>
    /// Reads the path attribute of each prop node and queues that path as a Prop entry. With local
    /// set, the text is loaded now from Config/&lt;path&gt; into the first list; otherwise an empty
    /// entry goes to the second list. Repeated short names are dropped by AddFile.
    /// </summary>
    public void ParsePropPathConfig(string text, bool local)
    {
        XMLReader reader = new XMLReader(text);
        List<XMLNode> list = reader.GetNodeList("prop");
        foreach (XMLNode node in list)
        {
            string path = node.GetAttribute("path");
            if (local)
            {
                AddFirstFile(path, ConfigFileTypeEnum.Prop, StringUtil.GetTextByPath("Config/" + path));
            }
            else
            {
                AddSecondFile(path, ConfigFileTypeEnum.Prop);
            }
        }
    }

    /// <summary>
    /// Works like ParsePropPathConfig, reading the same prop nodes, but queues each path as a Skill
    /// entry.
    /// </summary>
    public void ParseSkillPathConfig(string text, bool local)
    {
        XMLReader reader = new XMLReader(text);
        List<XMLNode> list = reader.GetNodeList("prop");
        foreach (XMLNode node in list)
        {
            string path = node.GetAttribute("path");
            if (local)
            {
                AddFirstFile(path, ConfigFileTypeEnum.Skill, StringUtil.GetTextByPath("Config/" + path));
            }
            else
            {
                AddSecondFile(path, ConfigFileTypeEnum.Skill);
            }
        }
    }

    /// <summary>
    /// Builds the map, area and level tree from the map nodes and appends each map to _mapList,
    /// which is never cleared, so parsing the same text twice adds the maps twice. Each level also
    /// queues its own level file, tagged with the ID of its area.
    /// </summary>
    public void ParsePVEMapConfig(string text, bool local)
    {
        XMLReader reader = new XMLReader(text);
        List<XMLNode> list = reader.GetNodeList("map");
        foreach (XMLNode node in list)
        {
            MapModel map = new MapModel();
            // Numeric attributes go through long.Parse and int.Parse. A non-numeric value throws
            // and stops the method, but maps already appended stay in _mapList.
            map.ID = long.Parse(node.GetAttribute("id"));
            map.next = int.Parse(node.GetAttribute("next"));
            map.name = node.GetAttribute("name");
            map.description = node.GetAttribute("desc");
            map.asset = node.GetAttribute("asset");
            List<XMLNode> areaList = reader.GetNodeList(node, "area");
            if (areaList != null)
            {
                foreach (XMLNode areaNode in areaList)
                {
                    AreaModel area = new AreaModel();
                    area.ID = long.Parse(areaNode.GetAttribute("id"));
                    area.name = areaNode.GetAttribute("name");
                    area.asset = areaNode.GetAttribute("asset");
                    area.next = int.Parse(areaNode.GetAttribute("next"));
                    List<XMLNode> levelList = reader.GetNodeList(areaNode, "level");
                    if (levelList != null)
                    {
                        foreach (XMLNode levelNode in levelList)
                        {
                            string filePath = levelNode.GetAttribute("path");
                            LevelModel level = new LevelModel();
                            level.ID = long.Parse(levelNode.GetAttribute("id"));
                            level.name = levelNode.GetAttribute("name");
                            level.grade = int.Parse(levelNode.GetAttribute("lv"));
                            level.combatPower = int.Parse(levelNode.GetAttribute("combat"));
                            level.costPower = int.Parse(levelNode.GetAttribute("cost"));
                            level.rate = int.Parse(levelNode.GetAttribute("rate"));
                            level.preBuildGrade = int.Parse(levelNode.GetAttribute("build_grade"));
                            level.preBuildType = int.Parse(levelNode.GetAttribute("build_type"));
                            level.awardExp = int.Parse(levelNode.GetAttribute("award_exp"));
                            level.filePath = filePath;
                            // The level file is only queued here; its data is applied later by
                            // UpdateLevel, which finds the LevelModel created here by ID. In local
                            // mode the entry is appended to the first list, so if that list is
                            // being iterated, it is parsed in the same pass after the map.
                            if (local)
                            {
                                AddFirstFile(filePath, ConfigFileTypeEnum.Level, StringUtil.GetTextByPath("Config/" + filePath), area.ID);
                            }
                            else
                            {
                                AddSecondFile(filePath, ConfigFileTypeEnum.Level, area.ID);
                            }
                            area.AddLevel(level);
                        }
                    }
                    map.AddArea(area);
                }
            }
            _mapList.Add(map);
        }
    }
}
