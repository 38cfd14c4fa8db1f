/*
 * Turns XML configuration text into game model objects, one public static parser per kind of
 * config. Each parser builds an XMLReader over the text, fetches the named elements, and reads
 * their attributes with int, long, float and uint parsing and with enum casts. The results go into
 * either a list or a single aggregate model. Nested elements are read through GetNodeList or
 * GetNode on the same reader, so the reader is shared by the outer and inner loops. Three private
 * helpers scan a node for attributes named after an enum's members, and several parsers call
 * ParseNodeAttribute to fill attribute collections. No state is kept between calls, and most
 * parsers return null for null or empty text.
 */
using System;
using SelneRo.IO;
using ZStart.Core;
using SelneRo.Fight.Model;
using ZStart.Core.Util;
using ZStart.Core.Model;
using ZStart.Core.Common;
using ZStart.Core.Enum;
using SelneRo.Fight.Enum;
using System.Collections.Generic;
using SelneRo.IO.Model;
using SelneRo.IO.Util;
using SelneRo.IO.Enum;

/// <summary>
/// A holder of static parsing methods; it has no fields, and each method depends only on its input
/// string.
/// </summary>
public class XMLParserUtil
{
	/// <summary>
	/// The private constructor means the parsers can only be reached through the class name, never
	/// through an instance.
	/// </summary>
	private XMLParserUtil() 
	{

	}

	/// <summary>
	/// 解析节点中的属性属性
	/// </summary>
	private static AttributeInfo[] ParseNodeAttribute(XMLNode node) 
	{
		// A null node yields null rather than an empty array, so callers that pass the result on
		// receive null.
		if (node == null) 
		{
			return null;
		}

		// The enum member names drive the lookup. Each name is lowercased and used as an XML
		// attribute name, so an AttributeType member Abc is read from attribute abc.
		string[] strs = Enum.GetNames (typeof(AttributeType));

		List<AttributeInfo> list = new List<AttributeInfo> ();

		for (int i = 0; i<strs.Length; i++) 
		{
			string type = strs [i].ToLower();
			string attribute = node.GetAttribute(type);

			// Only attributes that are present and non-empty produce an entry. A node that matches
			// no member gives an empty array, not null.
			if (!string.IsNullOrEmpty(attribute)) 
			{
				AttributeInfo info = new AttributeInfo();

				// Enum.Parse returns a boxed AttributeType, and the (byte) unboxing succeeds only
				// while AttributeType's underlying type is byte. The raw attribute string is kept
				// unparsed in message.
				info.type = (AttributeType)(byte)Enum.Parse(typeof(AttributeType), strs[i]);
				info.message = attribute;

				list.Add(info);
			}
		}

		return list.ToArray();
	}

	/// <summary>
	/// 解析节点中的肢体属性
	/// </summary>
	private static Dictionary<LimbPartEnum, int> ParseNodeLimb(XMLNode node) 
	{
		if (node == null) 
		{
			return null;
		}

		// Uses the same name-to-lowercase-attribute scheme as ParseNodeAttribute, but the value is
		// read as an int and stored in a dictionary keyed by limb part.
		string[] strs = Enum.GetNames (typeof(LimbPartEnum));

		Dictionary<LimbPartEnum, int> dic = new Dictionary<LimbPartEnum, int> ();

		for (int i = 0; i<strs.Length; i++) 
		{
			string type = strs[i].ToLower();
			string attribute = node.GetAttribute(type);

			if (!string.IsNullOrEmpty(attribute)) 
			{
				LimbPartEnum lance = (LimbPartEnum)Enum.Parse(typeof(LimbPartEnum), strs[i]);

				// The attribute value must be an integer string; any other text makes int.Parse
				// throw and ends the whole call.
				dic.Add(lance, int.Parse(attribute));
			}
		}

		return dic;
	}

	/// <summary>
	/// 解析节点中的道具偏移属性
	/// </summary>
	private static PropOffsetInfo[] ParseNodeProp(XMLNode node) 
	{
		if (node == null) 
		{
			return null;
		}

		// Maps each PropType member name, lowercased, to an attribute holding an integer offset.
		// For example, an attribute value of 5 gives an entry with offset 5 for that prop type.
		string[] strs = Enum.GetNames (typeof(PropType));

		List<PropOffsetInfo> list = new List<PropOffsetInfo> ();

		for (int i = 0; i<strs.Length; i++) 
		{
			string type = strs[i].ToLower();
			string attribute = node.GetAttribute(type);

			if (!string.IsNullOrEmpty(attribute)) 
			{
				PropOffsetInfo info = new PropOffsetInfo ();

				info.type = (PropType)Enum.Parse(typeof(PropType), strs[i]);
				info.offset = int.Parse(attribute);

				list.Add(info);
			}
		}

		return list.ToArray();
	}

	public static List<VIPInfo> ParseVIPConfig (string xml)
	{
		// Empty or null text returns null, so callers must tell "no config" apart from an empty
		// list.
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);
		List<VIPInfo> list = new List<VIPInfo> ();

		// Every vip element becomes one VIPInfo. A numeric attribute that cannot be parsed throws
		// and aborts the remaining entries.
		List<XMLNode> vips = reader.GetNodeList ("vip");

		foreach (XMLNode node in vips) 
		{
			VIPInfo info = new VIPInfo ();

			info.name = node.GetAttribute("name");
			info.desc = node.GetAttribute ("desc");
			info.grade = int.Parse(node.GetAttribute("grade"));
			info.gem = int.Parse(node.GetAttribute("gain_gem"));
			info.addSlot = int.Parse(node.GetAttribute("gain_slot"));
			// The four son and grandson ratios are floats; every other number here is an int.
			info.activeSon = float.Parse(node.GetAttribute("active_son"));
			info.activeGrandson = float.Parse(node.GetAttribute("active_grandson"));
			info.reserveSon = float.Parse(node.GetAttribute("reserve_son"));
			info.reserveGrandson = float.Parse(node.GetAttribute("reserve_grandson"));
			info.costMoney = int.Parse(node.GetAttribute("cost_money"));
			info.vipSprite = node.GetAttribute("sprite_vip");
			info.rightSprite = node.GetAttribute("sprite_right");

			list.Add(info);
		}

		return list;
	}

	public static List<AchieveModel> ParseAchieveConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);
		List<AchieveModel> list = new List<AchieveModel> ();

		// Each achieve element is parsed; its condition children are looked up through the reader,
		// scoped to that element.
		List<XMLNode> strs = reader.GetNodeList ("achieve");

		foreach (XMLNode node in strs) 
		{
			AchieveModel model = new AchieveModel();
			model.ID = long.Parse(node.GetAttribute("id"));
			model.name = node.GetAttribute("name");
			model.description = node.GetAttribute("desc");
			// The type is cast straight from the integer, so a number with no matching
			// AchieveTypeEnum member is still stored without error.
			model.type = ((AchieveTypeEnum)(int.Parse(node.GetAttribute("type"))));
			
			List<XMLNode> conditionList = reader.GetNodeList(node, "condition");
			
			for (int i = 0; i < conditionList.Count; i++) 
			{
				XMLNode node_child = conditionList [i];
				
				// Each condition gives one key and value pair, passed to AddCondition in document
				// order.
				int key = int.Parse(node_child.GetAttribute("key"));
				int value = int.Parse(node_child.GetAttribute("value"));
				
				model.AddCondition(key, value);
			}

			// The achievement's attribute bonuses come from attributes on the achieve element
			// itself, named after AttributeType members.
			model.attribute.AddInfos(ParseNodeAttribute(node));
			
			list.Add(model);
		}
		
		return list;
	}

	public static List<AssetInfo> ParseAssetsConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);
		List<AssetInfo> list = new List<AssetInfo> ();
		
		// Each item element becomes one AssetInfo, with its type, bundle number and music id read
		// as integers.
		List<XMLNode> strs = reader.GetNodeList ("item");
		
		foreach (XMLNode node in strs) 
		{
			AssetInfo info = new AssetInfo();

			info.name = node.GetAttribute("name");
			info.type = (AssetType)(int.Parse(node.GetAttribute("type")));
			info.bundle = int.Parse(node.GetAttribute("bundle"));
			// Only the value 1 turns pre-instantiation on; 0, 2 or any other integer leaves it
			// off.
			info.preInstant = int.Parse (node.GetAttribute ("instantiation")) == 1?true:false;
			info.asset = node.GetAttribute("asset");
			info.audio = int.Parse(node.GetAttribute("music"));

			list.Add(info);
		}
		
		return list;
	}

	public static List<CorpsUpModel> ParseCorpsUpConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);
		List<CorpsUpModel> list = new List<CorpsUpModel> ();
		
		List<XMLNode> strs = reader.GetNodeList ("item");
		
		foreach (XMLNode node in strs) 
		{
			CorpsUpModel model = new CorpsUpModel ();

			// The model's ID is taken from the grade attribute, not from a separate id.
			model.ID = long.Parse(node.GetAttribute("grade"));
			model.buildType = int.Parse(node.GetAttribute("build_type"));
			model.buildGrade = int.Parse(node.GetAttribute("build_grade"));
			model.spritePath = node.GetAttribute("icon");

			List<XMLNode> rely = reader.GetNodeList(node, "rely");
			
			// Only the first rely child is used; any further rely elements under the same item are
			// ignored.
			if(rely != null && rely.Count > 0)
			{
				model.rely.AddInfos(ParseNodeAttribute(rely[0]));
			}

			List<XMLNode> effect = reader.GetNodeList(node, "effect");
			
			// Likewise, only the first effect child supplies the attribute bonuses.
			if(effect != null && effect.Count > 0)
			{
				model.attribute.AddInfos(ParseNodeAttribute(effect[0]));
			}

			list.Add(model);
		}
		
		return list;
	}

	public static List<BlockModel> ParseWorldBlockConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);
		// The root element carries settings shared by all blocks, namely the build type and the
		// five tile asset names. They are read once, before the block loop.
		int type = int.Parse(reader.rootNode.GetAttribute("build_type"));
		List<BlockModel> list = new List<BlockModel> ();

		string tile_left = reader.rootNode.GetAttribute("tile_l");
		string tile_none = reader.rootNode.GetAttribute("tile_no");
		string tile_lr = reader.rootNode.GetAttribute("tile_lr");
		string tile_right = reader.rootNode.GetAttribute("tile_r");
		string tile_top = reader.rootNode.GetAttribute("tile_t");
		
		List<XMLNode> strs = reader.GetNodeList ("block");
		
		// Each block copies the root-level build type and tile names, so every BlockModel in the
		// list holds the same five tile strings.
		foreach (XMLNode node in strs) 
		{
			BlockModel model = new BlockModel ();
			model.preBuild = type;
			model.grade = int.Parse(node.GetAttribute("grade"));
			model.blockAsset = node.GetAttribute("asset_block");
			model.bgAsset = node.GetAttribute ("asset_bg");
			
			model.tileBoth = tile_lr;
			model.tileEmpty = tile_none;
			model.tileLeft = tile_left;
			model.tileRight = tile_right;
			model.tileTop = tile_top;
			
			List<XMLNode> pieces = reader.GetNodeList(node, "piece");
			
			// A block with no piece children is still added, just with no pieces.
			if (pieces != null && pieces.Count > 0) 
			{
				foreach (XMLNode piecenode in pieces) 
				{
					BlockPieceInfo info = new BlockPieceInfo();
					info.id = int.Parse (piecenode.GetAttribute("id"));
					// PropUtil.StringToSlots turns the slots text into slot records for the piece.
					info.slots = PropUtil.StringToSlots (piecenode.GetAttribute("slots"));
					info.costCount = int.Parse (piecenode.GetAttribute("cost_count"));
					// The cost type goes through an int-to-byte cast before the enum cast, so
					// values above 255 wrap; 257 becomes 1.
					info.costType = (AttributeType)(byte) (int.Parse (piecenode.GetAttribute("cost_type")));
					
					model.AddPiece (info);
				}
			}
			
			list.Add (model);
		}
		
		return list;
	}

	public static BuildingModel ParseHomeCityConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);

		// Each up element describes one grade of the building, and all of them are collected into
		// a single BuildingModel.
		List<XMLNode> strs = reader.GetNodeList ("up");

		BuildingModel build_model = new BuildingModel ();

		// With no up elements, an empty BuildingModel is returned rather than null.
		if (!ListUtil.IsNull (strs)) 
		{
			for (int i = 0; i < strs.Count; i++) 
			{
				XMLNode node = strs[i];

				BuildAttributeModel model = new BuildAttributeModel ();

				// Each grade entry first copies state from build_model as it stands at this
				// iteration, then sets its own ID, grade, assets and center slot.
				model.Copy (build_model);

				model.ID = long.Parse(node.GetAttribute("id"));
				model.grade = int.Parse(node.GetAttribute("grade"));
				model.assetPath = node.GetAttribute("asset");
				model.spritePath = node.GetAttribute("sprite");
				// The center attribute is parsed into a single slot by PropUtil.StringToSlot.
				model.centerPosition = PropUtil.StringToSlot(node.GetAttribute("center"));

				// Attribute bonuses for this grade come from the up element's own attributes.
				model.attribute.AddInfos(ParseNodeAttribute(node));
				
				build_model.AddAttribute(model);
			}
		}
		
		return build_model;
	}

	public static WorldModel ParseWorldConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);

		WorldModel model = new WorldModel();

		List<XMLNode> strs = reader.GetNodeList ("block");

		// The two effect ids on the root apply to the whole world; the per-node effect ids are
		// read separately below.
		model.attackEffect = int.Parse(reader.rootNode.GetAttribute("effect_attack"));
		model.openEffect = int.Parse(reader.rootNode.GetAttribute("effect_open"));

		foreach (XMLNode node in strs) 
		{
			WorldBlockModel block = new WorldBlockModel ();

			block.grade = int.Parse(node.GetAttribute("grade"));
			// The block ID is derived from its grade, so grade 0 gives ID 1 and grade 4 gives ID
			// 5.
			block.ID = block.grade + 1;
			block.bgAsset = node.GetAttribute ("asset_bg");
			block.blockAsset = node.GetAttribute ("asset_block");
			block.tileEmpty = node.GetAttribute ("tile_no");

			List<XMLNode> nodes = reader.GetNodeList(node, "node");

			// Each node child of a block becomes a WorldNodeModel that is added to that block.
			foreach (XMLNode cell in nodes) 
			{
				WorldNodeModel node_model = new WorldNodeModel();

				node_model.ID = long.Parse(cell.GetAttribute("id"));

				SlotInfo[] sl = PropUtil.StringToSlots(cell.GetAttribute("slot"));

				// The slot text can describe several slots, but only the first is kept, copied
				// into a new SlotInfo by row and column. When no slot parses, the node's slot
				// stays at its default.
				if(!ListUtil.IsNull(sl))
				{
					node_model.slot = new SlotInfo (sl[0].row, sl[0].column);
				}

				node_model.type = ((WorldNodeType)(int.Parse(cell.GetAttribute("type"))));
				node_model.spritePath = cell.GetAttribute("sprite");
				node_model.assetPath = cell.GetAttribute("asset");
				// The npc, effect_win, effect_failed and effect_open attributes must all be
				// integers, even when unused for a node.
				node_model.defaultNPC = int.Parse(cell.GetAttribute("npc"));
				node_model.winEffect = int.Parse(cell.GetAttribute("effect_win"));
				node_model.failedEffect = int.Parse(cell.GetAttribute("effect_failed"));
				node_model.openEffect = int.Parse(cell.GetAttribute("effect_open"));
				// Each node inherits its block's grade instead of reading its own.
				node_model.grade = block.grade;
				
				List<XMLNode> rely = reader.GetNodeList(cell, "rely");
				
				// As elsewhere, only the first rely and the first effect child feed the
				// requirements and effects.
				if(rely != null && rely.Count > 0)
				{
					node_model.rely.AddInfos(ParseNodeAttribute(rely[0]));
				}
				
				List<XMLNode> effects = reader.GetNodeList(cell, "effect");
				
				if(effects != null && effects.Count > 0)
				{
					node_model.affect.AddInfos(ParseNodeAttribute(effects[0]));
				}

				block.AddNode(node_model);
			}

			model.AddBlock(block);
		}

		return model;
	}

	public static List<NPCModel> ParseNPCConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);

		List<NPCModel> list = new List<NPCModel> ();

		List<XMLNode> strs = reader.GetNodeList ("npc");
		
		foreach (XMLNode node in strs) 
		{
			NPCModel model = new NPCModel();
			// The templet and name from the npc element are copied into every age entry below.
			model.templet = int.Parse(node.GetAttribute("templet"));
			model.grade = int.Parse(node.GetAttribute("grade"));
			model.name = node.GetAttribute("name");

			List<XMLNode> nodes = reader.GetNodeList(node, "up");

			foreach (XMLNode age in nodes) 
			{
				NPCAttributeModel model_age = new NPCAttributeModel();
				model_age.ID = long.Parse(age.GetAttribute("id"));
				model_age.templet = model.templet;
				model_age.name = model.name;
				// The age attribute becomes the entry's grade, and the map attribute becomes its
				// level.
				model_age.grade = int.Parse(age.GetAttribute("age"));
				// The skills text is split into a long array by StringUtil.StringToLongs.
				model_age.skills = StringUtil.StringToLongs(age.GetAttribute("skills"));
				model_age.level = int.Parse(age.GetAttribute("map"));

				List<XMLNode> baseNode = reader.GetNodeList(age, "base");
				// The base attributes are taken from the first base child only; an age entry
				// without one gets no base attributes.
				if(baseNode != null && baseNode.Count > 0)
				{
					model_age.attribute.AddInfos(ParseNodeAttribute(baseNode[0]));
				}

				model.AddNPC(model_age);
			}

			list.Add(model);
		}
		
		return list;
	}

	public static NPCSkinModel ParseNPCSkinConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);
		NPCSkinModel skinModel = new NPCSkinModel();

		List<XMLNode> strs = reader.GetNodeList ("skin");
		
		foreach (XMLNode node in strs) 
		{
			// The sex value from the skin element is used as the grouping key for every item
			// beneath it.
			int sex = int.Parse(node.GetAttribute("sex"));

			List<XMLNode> skins = reader.GetNodeList(node, "item");

			foreach (XMLNode skin in skins) 
			{
				NPCSkinInfo info = new NPCSkinInfo();

				info.sprite = skin.GetAttribute("sprite");
				info.npcTemplet = int.Parse(skin.GetAttribute("npc_templet"));
				info.asset = skin.GetAttribute("asset");
				info.npcAge = int.Parse(skin.GetAttribute("npc_age"));
				info.effects = int.Parse(skin.GetAttribute("effects"));

				// Skins are filed under their sex value, so items from two skin elements with the
				// same sex end up in the same group.
				skinModel.AddSkin(sex, info);
			}
		}
		
		return skinModel;
	}
	
	public static List<MapFBInfo> ParseMapFBConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);
		List<MapFBInfo> list = new List<MapFBInfo> ();
		
		List<XMLNode> strs = reader.GetNodeList ("map");
		
		foreach (XMLNode node in strs) 
		{
			MapFBInfo map = new MapFBInfo();
			map.name = node.GetAttribute("name");
			map.grade = int.Parse(node.GetAttribute("grade"));
			map.node = int.Parse(node.GetAttribute("node"));
			map.asset = node.GetAttribute("asset");
			// The star attribute on the map is its maximum star count, while the star attribute on
			// each award below is the star level that award belongs to.
			map.maxStar = int.Parse(node.GetAttribute("star"));

			List<XMLNode> awards = reader.GetNodeList(node, "award");
			
			foreach (XMLNode star in awards) 
			{
				int key = int.Parse(star.GetAttribute("star"));
				// The props text is converted to a dictionary from prop id to count by
				// StringUtil.String2Dictionary, and that dictionary is stored for the award's star
				// level.
				Dictionary<long, int> info = StringUtil.String2Dictionary(star.GetAttribute("props"));
				
				map.UpdateGifts(key, info);
			}

			list.Add(map);
		}
		
		return list;
	}

	public static PopMapModel ParsePopTemplets (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);
		
		List<XMLNode> strs = reader.GetNodeList ("templet");
		
		PopMapModel model = new PopMapModel ();

		// The root's attribute_skills text is parsed into a list of integer arrays. Each array
		// pairs an attribute type with a skill templet.
		List<int[]> skills = StringUtil.StringToIntsList (reader.rootNode.GetAttribute ("attribute_skills"));
		
		if (skills != null && skills.Count > 0) 
		{
			for (int i = 0; i<skills.Count; i++) 
			{
				int[] temp = skills[i];
				
				// Arrays with fewer than two numbers are skipped, and numbers after the second are
				// ignored. So [3, 120, 9] registers templet 120 for attribute type 3.
				if(temp != null && temp.Length > 1)
				{
					model.AddSkillTemplet((AttributeType)temp[0], temp[1]);
				}
			}
		}

		// Each templet element becomes one level. Its goal, spawn, terrain, obstacle, race and
		// prop lists are all parsed from delimited strings through StringUtil.
		foreach (XMLNode node in strs) 
		{
			PopLevelInfo info = new PopLevelInfo();
			info.id = int.Parse(node.GetAttribute("id"));
			info.fightType = (FightModeEnum)(int.Parse(node.GetAttribute("mode")));
			info.number = int.Parse(node.GetAttribute("number"));
			info.name = node.GetAttribute("name");
			info.description = node.GetAttribute ("desc");
			// Goals are passed as a list of integer arrays to UpdateGoals rather than stored
			// directly.
			info.UpdateGoals(StringUtil.StringToIntsList(node.GetAttribute("goal")));
			info.spawn = StringUtil.StringToInts(node.GetAttribute("spawn"));
			info.terrain = StringUtil.StringToIntsList(node.GetAttribute("terrain"));
			info.obstacles = StringUtil.StringToInts (node.GetAttribute ("obstacle"));
			info.assetPath = node.GetAttribute ("asset");
			info.spritePath = node.GetAttribute ("sprite");
			info.races = StringUtil.StringToInts (node.GetAttribute ("race"));
			info.fightProps = StringUtil.StringToLongs (node.GetAttribute ("props_fight"));
			info.readyProps = StringUtil.StringToLongs (node.GetAttribute ("props_ready"));
			info.energyProps = StringUtil.StringToLongs (node.GetAttribute ("props_energy"));
			info.effects = int.Parse (node.GetAttribute ("effects"));

			model.AddLevel(info);
		}

		return model;
	}

	public static List<ADImageInfo> ParseADImages (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);
		
		List<XMLNode> nodes = reader.GetNodeList ("image");

		List<ADImageInfo> list = new List<ADImageInfo> ();
		
		foreach (XMLNode node in nodes) 
		{
			ADImageInfo info = new ADImageInfo();
			info.name = node.GetAttribute("name");
			info.desc = node.GetAttribute("desc");
			info.path = node.GetAttribute("path");

			list.Add(info);
		}

		return list;
	}

	public static PopEffectModel ParsePopCellConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (xml);

		PopEffectModel infos = new PopEffectModel ();
		
		List<XMLNode> strs = reader.GetNodeList ("slot");

		// The fail, win and block skill ids and the carom count live on the root element and apply
		// to the whole config.
		infos.failedSkill = long.Parse(reader.rootNode.GetAttribute("skill_failed"));
		infos.winSkill = long.Parse(reader.rootNode.GetAttribute("skill_win"));
		infos.terrainSkill = long.Parse(reader.rootNode.GetAttribute("skill_block"));
		infos.caromNumber = int.Parse(reader.rootNode.GetAttribute("carom_number"));

		// Each slot element describes one race: its normal and energy skills plus a set of special
		// cells.
		foreach (XMLNode node in strs) 
		{
			PopCellInfo cell = new PopCellInfo();
			cell.race = (ActorRaceType)(int.Parse(node.GetAttribute("race")));
			cell.normalSkill = long.Parse(node.GetAttribute("skill_normal"));
			cell.energySkill = long.Parse(node.GetAttribute("skill_energy"));

			List<XMLNode> cells = reader.GetNodeList(node, "cell");

			foreach (XMLNode cellnode in cells) 
			{
				PopSpecialInfo si = new PopSpecialInfo();
				si.count = int.Parse(cellnode.GetAttribute("count"));
				si.skill = long.Parse(cellnode.GetAttribute("skill"));
				// The shapes text is split into integers.
				si.shapes = StringUtil.StringToInts(cellnode.GetAttribute("shapes"));

				List<XMLNode> states = reader.GetNodeList(cellnode, "state");
				
				// Each state child adds a race and skill pair to the special cell, built inline
				// from the two attributes.
				foreach (XMLNode state in states) 
				{
					si.AddInfo( new PopAddInfo(){race = (ActorRaceType)(int.Parse(state.GetAttribute("race"))), skill = long.Parse(state.GetAttribute("skill"))});
				}


				cell.AddInfo(si);
			}
			
			infos.AddInfo(cell);
		}

		// Phases sit under a separate phases container, looked up from the document rather than
		// from any slot.
		XMLNode phaseNodes = reader.GetNode ("phases");
		
		List<XMLNode> nodes = reader.GetNodeList (phaseNodes, "phase");
		
		if (nodes != null && nodes.Count > 0) 
		{
			foreach (XMLNode node in nodes) 
			{
				PopPhaseInfo info = new PopPhaseInfo ();
				info.state = (FightPhaseType)(int.Parse (node.GetAttribute ("state")));
				info.audio = int.Parse (node.GetAttribute ("audio"));
				info.effect = int.Parse (node.GetAttribute ("effect"));
				// The phase delay is a float, while the other phase values are integers.
				info.delay = float.Parse (node.GetAttribute ("delay"));

				infos.AddPhase (info);
			}
		}

		// Goals are read the same way from a goals container; the nodes variable is reused for
		// them after the phase loop.
		XMLNode goalNodes = reader.GetNode ("goals");
		nodes = reader.GetNodeList (goalNodes, "goal");
		if (nodes != null && nodes.Count > 0) 
		{
			foreach (XMLNode node in nodes) 
			{
				PopGoalInfo info = new PopGoalInfo ();
				info.type = (PopGoalTypeEnum)(int.Parse (node.GetAttribute ("type")));
				info.audio = int.Parse (node.GetAttribute ("audio"));
				info.effect = int.Parse (node.GetAttribute ("effect"));
				infos.AddGoal (info);
			}
		}
		
		return infos;
	}

	public static PropTypesModel ParsePropTypesConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (xml);
		
		List<XMLNode> nodes = reader.GetNodeList ("main");

		PropTypesModel model = new PropTypesModel ();

		foreach (XMLNode node in nodes) 
		{
			// The main element's id is the key for both the main entry and every sub entry beneath
			// it.
			int key = int.Parse(node.GetAttribute("id"));
			string name = node.GetAttribute("name");
			string icon = node.GetAttribute("icon");
			ActorPartType part = ((ActorPartType)(int.Parse(node.GetAttribute("part"))));
			
			// The main entry is added before its subs, and each sub is then filed under the same
			// key.
			model.AddInfo(key, part, name, icon);

			List<XMLNode> cells = reader.GetNodeList(node, "sub");

			foreach (XMLNode cell in cells) 
			{
				PropTypeInfo info = new PropTypeInfo();
				info.id = int.Parse(cell.GetAttribute("id"));
				info.name = cell.GetAttribute("name");
				info.icon = cell.GetAttribute("icon");
				// Each sub type carries its own skill templet id.
				info.skillTemplet = int.Parse(cell.GetAttribute("skill_templet"));

				model.AddInfo(key, info);
			}
		}

		return model;
	}

	public static List<SkillRelationInfo> ParseSkillRelationConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (xml);
		List<SkillRelationInfo> list = new List<SkillRelationInfo> ();

		List<XMLNode> nodes = reader.GetNodeList ("item");
		
		foreach (XMLNode node in nodes) 
		{
			SkillRelationInfo info = new SkillRelationInfo ();
			// Source and destination main types are cast straight from integers to PropType, and
			// their sub types stay plain integers.
			info.sourceMain = (PropType)(int.Parse(node.GetAttribute("source_main")));
			info.sourceSub = int.Parse(node.GetAttribute("source_sub"));
			// The source_grade attribute is stored as limitGrade.
			info.limitGrade = int.Parse(node.GetAttribute("source_grade"));
			info.destMain = (PropType)(int.Parse(node.GetAttribute("dest_main")));
			info.destSub = int.Parse(node.GetAttribute("dest_sub"));

			list.Add(info);
		}
		
		return list;
	}

	public static TestDataModel ParseTestConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (xml);
		TestDataModel model = new TestDataModel ();

		List<XMLNode> nodes = reader.GetNodeList ("role");

		// When GetNodeList returns null, an empty TestDataModel is returned.
		if(nodes != null)
		{
			foreach (XMLNode node in nodes) 
			{
				RoleModel roleModel = new RoleModel();
				roleModel.ID = int.Parse(node.GetAttribute("id"));
				roleModel.name = node.GetAttribute("name");

				// The role's prop list becomes PropBaseModel entries in its pack. Each one gets
				// the UID "prop-" plus its ID, so prop 12 becomes "prop-12".
				int[] propArray = StringUtil.StringToInts(node.GetAttribute("prop"));

				for(int k = 0; k<propArray.Length; k++)
				{
					PropBaseModel prop = new PropBaseModel();
					prop.ID = propArray[k];
					prop.UID = "prop-" + prop.ID;

					roleModel.pack.AddProp(prop);
				}
				
				List<XMLNode> actorNodes = reader.GetNodeList(node, "actor");
				if(actorNodes != null)
				{
					foreach (XMLNode actor in actorNodes) 
					{
						ActorModel actorModel = new ActorModel();
						actorModel.ID = long.Parse(actor.GetAttribute("id"));
						actorModel.roleType = ((RoleType)(int.Parse(actor.GetAttribute("type"))));

						// An actor's prop ids are resolved against the role's pack using the same
						// "prop-" key. Ids that appear on an actor must therefore also appear in
						// the role's prop attribute.
						int[] propArr = StringUtil.StringToInts(actor.GetAttribute("prop"));

						if(!ListUtil.IsNull(propArr))
						{
							for(int k = 0; k<propArr.Length; k++)
							{
								actorModel.AddProp(roleModel.pack.GetProp("prop-" + propArr[k]));
							}
						}

						// A master actor takes its UID from the role ID and takes the role's name,
						// so role 5 gives "master-5". Any other actor gets "actor-" plus its own
						// ID.
						if(actorModel.roleType == RoleType.MASTER)
						{
							actorModel.UID = "master-" + roleModel.ID;
							actorModel.name = roleModel.name;
						}
						else
						{
							actorModel.UID = "actor-" + actorModel.ID;
						}

						roleModel.AddActor(actorModel);
					}

					// The role is added only inside the branch where the actor list is not null. A
					// role whose actor lookup yields null is not added to the model.
					model.AddRole(roleModel);
				}
			}
		}


		return model;
	}

	public static SkillModel ParseSkillConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (xml);

		// One skill file holds a single skill: the root element carries the shared fields, and
		// each attribute element is one grade of that skill.
		List<XMLNode> strs = reader.GetNodeList ("attribute");

		XMLNode rootNode = reader.rootNode;

		SkillModel model = new SkillModel ();

		int templet = int.Parse (rootNode.GetAttribute ("templet"));
		int skill_type = int.Parse (rootNode.GetAttribute ("type"));

		model.name = rootNode.GetAttribute ("name");
		model.description = rootNode.GetAttribute ("desc");
		model.spritePath = rootNode.GetAttribute ("sprite");
		model.assetPath = rootNode.GetAttribute ("asset");
		model.color = (PropColorType)(int.Parse (rootNode.GetAttribute ("color")));
		// An affect value of 0 means false, and any other integer means true.
		model.affectSelf = int.Parse (rootNode.GetAttribute ("affect")) == 0 ? false : true;
		model.rangeType = ((AbilityRangeType)(int.Parse(rootNode.GetAttribute("type_range"))));
		model.ownType = ((AbilityOwnType)(int.Parse (rootNode.GetAttribute ("type_own"))));
		model.trigger = ((AbilityTriggerType)(int.Parse (rootNode.GetAttribute ("trigger"))));
		model.type = (SkillType)skill_type;
		// The skill's ID and templet are both the root's templet value.
		model.ID = templet;
		model.templet = templet;

		if (strs != null) 
		{
			for(int i = 0; i<strs.Count; i++)
			{
				XMLNode temp = strs[i];
				
				SkillAttributeModel model_atr = new SkillAttributeModel();
				// Each grade starts as a copy of the skill model with the root fields already set,
				// then gets its own ID, grade and timing values.
				model_atr.Copy (model);
				model_atr.ID = long.Parse(temp.GetAttribute("id"));
				model_atr.grade = int.Parse(temp.GetAttribute("grade"));
				model_atr.effects = long.Parse(temp.GetAttribute("effects"));
				model_atr.priority = int.Parse(temp.GetAttribute("priority"));
				model_atr.fireCounter = int.Parse(temp.GetAttribute("fire_counter"));
				model_atr.fireSegments = int.Parse(temp.GetAttribute("fire_segments"));
				model_atr.upTime = int.Parse(temp.GetAttribute("up_time"));
				model_atr.upExp = int.Parse(temp.GetAttribute("up_exp"));

				// Requirement, active and passive attributes each come from the first child of
				// that name only. A grade without such a child leaves that set empty.
				List<XMLNode> rely = reader.GetNodeList(temp, "rely");
				if(rely != null && rely.Count > 0)
				{
					model_atr.relyAttribute.AddInfos(ParseNodeAttribute(rely[0]));
				}

				List<XMLNode> act = reader.GetNodeList(temp, "active");
				if(act != null && act.Count > 0)
				{
					model_atr.actAttribute.AddInfos(ParseNodeAttribute(act[0]));
				}

				List<XMLNode> pass = reader.GetNodeList(temp, "passive");
				if(pass != null && pass.Count > 0)
				{
					model_atr.passAttribute.AddInfos(ParseNodeAttribute(pass[0]));
				}

				List<XMLNode> buffers = reader.GetNodeList(temp, "buffer");

				if(buffers != null)
				{
					for(int j = 0; j<buffers.Count; j++)
					{
						XMLNode buffer = buffers[j];
						
						BufferAttributeModel buff_model = new BufferAttributeModel();
						buff_model.ID = int.Parse(buffer.GetAttribute("id"));
						// The buffer UID joins the grade ID and the buffer ID with a dash, so
						// grade 1001 with buffer 3 gives "1001-3".
						buff_model.UID = model_atr.ID + "-" + buff_model.ID;
						buff_model.effects = long.Parse(buffer.GetAttribute("effects"));
						// Buffers take the grade of the skill grade that contains them and are
						// always typed as SkillType.BUFFERE.
						buff_model.grade = model_atr.grade;
						buff_model.affectSelf = int.Parse(buffer.GetAttribute("affect"))==0?false:true;
						buff_model.type = SkillType.BUFFERE;

						// A buffer's active attributes are read from the buffer element's own
						// attributes.
						buff_model.actAttribute.AddInfos(ParseNodeAttribute(buffer));

						model_atr.AddBuffer(buff_model);
					}
				}

				model.AddAttribute(model_atr);
			}
		}
		
		return model;
	}

	public static PropModel ParsePropConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			// Unlike the other parsers, empty input is also logged to the Unity console before
			// null is returned.
			UnityEngine.Debug.Log("ParsePropConfig xml is null");
			return null;
		}
		
		XMLReader reader = new XMLReader (xml);

		// The root holds the prop's shared fields, and each advanced element is one upgrade level.
		List<XMLNode> strs = reader.GetNodeList ("advanced");

		XMLNode rootNode = reader.rootNode;

		PropModel model = new PropModel ();

		int prop_type = int.Parse (rootNode.GetAttribute ("type"));
		int templet = int.Parse (rootNode.GetAttribute ("templet"));

		model.name = rootNode.GetAttribute ("name");
		model.description = rootNode.GetAttribute ("desc");
		model.remark = rootNode.GetAttribute ("remark");
		model.spritePath = rootNode.GetAttribute ("sprite");
		model.assetPath = rootNode.GetAttribute ("asset");
		model.color = (PropColorType)(int.Parse (rootNode.GetAttribute ("color")));
		model.mainType = (PropType)prop_type;
		model.templet = templet;

		// Items use the templet as their ID. Other props join the digits of type and templet, so
		// type 2 with templet 15 gives 215.
		if(PropUtil.IsItem(model.mainType))
		{
			model.ID = templet;
		}
		else
		{
			model.ID = long.Parse(prop_type.ToString () + templet);
		}

		// Incubators, equipment and weapons take their base attributes from the root element.
		// Other prop types get no root attributes.
		if (model.mainType == PropType.INCUBATOR) 
		{
			//孵化器
			model.attribute.AddInfos(ParseNodeAttribute(rootNode));
		} 
		else if (PropUtil.IsEquipment (model.mainType) || PropUtil.IsWeapon (model.mainType)) 
		{
			//护甲或者武器
			model.attribute.AddInfos(ParseNodeAttribute(rootNode));
		} 

		if (strs != null) 
		{
			for(int i = 0; i<strs.Count; i++)
			{
				XMLNode temp = strs[i];
				
				PropAttributeModel model_atr = new PropAttributeModel();
				// Each level starts as a copy of the prop model, which includes the mainType that
				// the branches below test.
				model_atr.Copy (model);

				model_atr.ID = long.Parse(temp.GetAttribute("id"));

				// Incubator levels read effects, born skills, grade, requirement text and
				// attributes from the advanced element.
				if(model_atr.mainType == PropType.INCUBATOR)
				{
					//孵化器
					model_atr.effects = int.Parse(temp.GetAttribute("effects"));
					model_atr.bornSkills = StringUtil.StringToLongs(temp.GetAttribute("skills"));
					model_atr.attribute.grade = int.Parse(temp.GetAttribute("grade"));
					model_atr.relyMessage = temp.GetAttribute("rely");

					model_atr.attribute.AddInfos(ParseNodeAttribute(temp));
				}
				else if(model_atr.mainType == PropType.EQUIPMENT || model_atr.mainType == PropType.WEAPON)
				{
					//护甲或者武器
					model_atr.attribute.AddInfos(ParseNodeAttribute(temp));
					// For equipment and weapons, the attributes are added before the grade is set.
					model_atr.attribute.grade = int.Parse(temp.GetAttribute("grade"));
					model_atr.remark = temp.GetAttribute("remark");
					model_atr.bornSkills = StringUtil.StringToLongs(temp.GetAttribute("skills"));
				}
				else if(PropUtil.IsItem(model.mainType))
				{
					//物品
					model_atr.name = temp.GetAttribute("name");
					model_atr.description = temp.GetAttribute ("desc");
					model_atr.remark = temp.GetAttribute("remark");
					model_atr.spritePath = temp.GetAttribute("sprite");
					model_atr.assetPath = temp.GetAttribute("asset");
					model_atr.color = (PropColorType)(int.Parse (temp.GetAttribute ("color")));
					model_atr.effects = int.Parse(temp.GetAttribute("effects"));
					model_atr.maxCounter = int.Parse(temp.GetAttribute("counter"));
					model_atr.attribute.AddInfos(ParseNodeAttribute(temp));
					model_atr.relyMessage = temp.GetAttribute("rely");
					model_atr.bornSkills = StringUtil.StringToLongs(temp.GetAttribute("skills"));
				}

				// Every advanced element is added, including those whose prop type matches none of
				// the branches; such levels keep only the copied root fields and their ID.
				model.AddAttribute(model_atr);
			}
		}
		
		return model;
	}

	public static List<EffectInfo> ParseEffectConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (text);
		
		List<XMLNode> nodes = reader.GetNodeList ("effect");

		List<EffectInfo> list = new List<EffectInfo> ();

		foreach (XMLNode node in nodes) 
		{
			EffectInfo info = new EffectInfo ();
			info.id = int.Parse (node.GetAttribute ("id"));
			info.assetPath = node.GetAttribute ("asset");
			// The time attribute is read as a float life time.
			info.lifeTime = float.Parse (node.GetAttribute ("time"));
			// Any loop value above 0 turns looping on.
			info.isLoop = int.Parse (node.GetAttribute ("loop"))>0?true:false;
			info.bundle = int.Parse (node.GetAttribute ("bundle"));
			// The type is read with byte.Parse, so it must be in the range 0 to 255.
			info.type = ((EffectType)(byte.Parse (node.GetAttribute ("type"))));
			
			// The effect's name is the last segment of its asset path, so "fx/hit/spark" gives
			// "spark". A path without slashes becomes the name as a whole.
			string[] paths = info.assetPath.Split ('/');
			
			if (paths != null && paths.Length > 0) 
			{
				info.name = paths [paths.Length - 1];
			}
			
			list.Add (info);
		}

		return list;
	}

	public static List<MatrixSlotInfo> ParseMatrixSlotConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (text);
		
		List<XMLNode> nodes = reader.GetNodeList ("slot");
		
		List<MatrixSlotInfo> list = new List<MatrixSlotInfo> ();
		
		foreach (XMLNode node in nodes) 
		{
			MatrixSlotInfo info = new MatrixSlotInfo ();
			info.id = int.Parse (node.GetAttribute ("id"));
			info.group = int.Parse(node.GetAttribute ("group"));
			// The index attribute is stored as the slot number within its group.
			info.slot = int.Parse(node.GetAttribute ("index"));

			list.Add (info);
		}
		
		return list;
	}

	public static List<SceneInfo> ParseSceneConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (text);

		List<XMLNode> nodes = reader.GetNodeList ("scene");

		List<SceneInfo> list = new List<SceneInfo> ();

		foreach (XMLNode node in nodes) 
		{
			SceneInfo info = new SceneInfo ();

			info.id = int.Parse(node.GetAttribute("id"));
			info.asset = node.GetAttribute("asset");
			info.name = node.GetAttribute("name");
			info.bundle = int.Parse(node.GetAttribute("bundle"));
			info.music = int.Parse(node.GetAttribute("music"));

			list.Add(info);
		}

		return list;
	}

	public static LevelModel ParseLevelConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (text);

		// One level file describes one level. The root carries its ID, display data, fight type,
		// scene and timers.
		XMLNode rootNode = reader.rootNode;

		LevelModel model = new LevelModel ();
		model.ID = long.Parse (rootNode.GetAttribute ("id"));
		model.spritePath = rootNode.GetAttribute ("sprite");
		model.description = rootNode.GetAttribute ("desc");

		model.fightType =(LevelFightType)(int.Parse (rootNode.GetAttribute ("type")));
		model.sceneID = int.Parse (rootNode.GetAttribute ("scene")); 
		model.refreshTime = int.Parse(rootNode.GetAttribute("time_refresh"));
		model.fightTime = int.Parse (rootNode.GetAttribute ("time_fight"));

		// Each batch is a wave of spawn nodes; a level with no batch elements is still returned.
		List<XMLNode> batchs = reader.GetNodeList ("batch");

		if (batchs != null) 
		{
			foreach (XMLNode node in batchs) 
			{
				LevelBatchInfo info = new LevelBatchInfo ();
				info.id = int.Parse (node.GetAttribute ("id"));
				
				List<XMLNode> nodes = reader.GetNodeList (node, "node");
				
				if (nodes != null) 
				{
					foreach (XMLNode infonode in nodes) 
					{
						// Each spawn node is built inline. Boss is true only for the value 1, and
						// each min/max pair is kept as two separate integers.
						info.AddNode (new LevelNodeInfo () {
							id = int.Parse (infonode.GetAttribute ("id")),
							actor = int.Parse (infonode.GetAttribute ("actor")),
							isBoss = int.Parse(infonode.GetAttribute("boss")) == 1?true:false,
							exp = int.Parse(infonode.GetAttribute("exp")),
							coin = int.Parse(infonode.GetAttribute("coin")),
							colorMin = int.Parse (infonode.GetAttribute ("color_min")),
							colorMax = int.Parse (infonode.GetAttribute ("color_max")),
							gradeMin = int.Parse (infonode.GetAttribute ("lv_min")),
							gradeMax = int.Parse (infonode.GetAttribute ("lv_max")),
							countMin = int.Parse (infonode.GetAttribute ("num_min")),
							countMax = int.Parse (infonode.GetAttribute ("num_max"))
						});
					}
				}
				
				model.AddBatch (info);
			}
		}

		return model;
	}

	public static List<AudioInfo> ParseAudioConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (text);

		List<XMLNode> nodes = reader.GetNodeList ("audio");

		List<AudioInfo> list = new List<AudioInfo> ();

		foreach (XMLNode node in nodes) 
		{
			AudioInfo info = new AudioInfo ();
			info.id = int.Parse (node.GetAttribute ("id"));
			// Only a loop value of exactly 1 enables looping. This is stricter than the effect
			// parser, which accepts any value above 0.
			info.isLoop = int.Parse (node.GetAttribute ("loop"))==1?true:false;
			info.assetPath = node.GetAttribute ("asset");
			info.time = float.Parse (node.GetAttribute ("time"));
			info.bundle = int.Parse (node.GetAttribute ("bundle"));
			
			// As with effects, the audio's name is the last segment of its asset path.
			string[] paths = info.assetPath.Split ('/');
			
			if (paths != null && paths.Length > 0) 
			{
				info.name = paths [paths.Length - 1];
			}
			
			list.Add (info);
		}
		
		return list;
	}

	public static List<TaskModel> ParseTaskConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (text);
		
		List<XMLNode> nodes = reader.GetNodeList ("task");
		
		List<TaskModel> list = new List<TaskModel> ();
		
		foreach (XMLNode node in nodes) 
		{
			TaskModel info = new TaskModel ();
			info.name = node.GetAttribute("name");
			info.description = node.GetAttribute ("desc");
			// The awards text is kept as a raw string, not parsed.
			info.awards = node.GetAttribute ("awards");
			info.ID = long.Parse (node.GetAttribute ("id"));
			info.type = int.Parse (node.GetAttribute ("type"));
			info.counter = int.Parse (node.GetAttribute ("counter"));
			info.sprite = node.GetAttribute ("sprite");
			info.point = int.Parse (node.GetAttribute ("point").ToString ());
			
			list.Add (info);
		}
		
		return list;
	}

	public static StoryModel ParseStoryConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (text);

		List<XMLNode> plots = reader.GetNodeList ("plot");

		StoryModel model = new StoryModel ();

		foreach (XMLNode node in plots) 
		{
			PlotInfo info = new PlotInfo();

			info.id = int.Parse(node.GetAttribute("id"));
			// The plot's npc is read as a long, and its id as an int.
			info.npc = long.Parse(node.GetAttribute("npc"));
			info.asset = node.GetAttribute("asset");

			model.AddPlot(info);
		}

		return model;
	}

	public static StoreModel ParseStoreConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (text);
		
		List<XMLNode> nodes = reader.GetNodeList ("item");
		
		StoreModel model = new StoreModel ();

		foreach (XMLNode node in nodes) 
		{
			StoreItemInfo info = new StoreItemInfo ();
			info.id = int.Parse(node.GetAttribute("id"));
			// The price and gain types pass through an int-to-byte cast, so values above 255 wrap
			// before becoming AttributeType.
			info.priceType = ((AttributeType)(byte)(int.Parse(node.GetAttribute("price_type"))));
			info.priceNumber = int.Parse(node.GetAttribute ("price_now"));
			info.priceOldNumber = int.Parse(node.GetAttribute ("price_old"));
			info.gainType = ((AttributeType)(byte)(int.Parse(node.GetAttribute("gain_type"))));
			info.gainNumber = int.Parse(node.GetAttribute ("gain_count"));
			// The prop attribute is the id of the prop being sold.
			info.prop = long.Parse(node.GetAttribute ("prop"));
			info.name = node.GetAttribute ("name");
			info.sprite = node.GetAttribute ("sprite");

			model.AddProp(info);
		}

		return model;
	}

	public static List<BundleModel> ParseBundleConfig (string text, string address)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}

		XMLReader reader = new XMLReader (text);

		List<XMLNode> nodes = reader.GetNodeList ("bundle");

		List<BundleModel> list = new List<BundleModel> ();

		foreach (XMLNode node in nodes) 
		{
			BundleModel model = new BundleModel ();

			model.ID = long.Parse(node.GetAttribute("id"));
			// The version is parsed as an unsigned integer, so a negative value throws.
			model.version = uint.Parse(node.GetAttribute("version"));
			// The URL is a plain concatenation of address and the element's url, with no separator
			// added. Address "root/" and url "a.bundle" give "root/a.bundle".
			model.url = address + node.GetAttribute("url");
			// The type passes through an int-to-byte cast before the BundleType cast.
			model.type = (BundleType)(byte)(int.Parse(node.GetAttribute("type")));
			
			list.Add(model);
		}
		
		return list;
	}

	public static List<ActionEffectModel> ParseActorEffectConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (text);
		
		List<ActionEffectModel> list = new List<ActionEffectModel> ();
		
		List<XMLNode> nodes = reader.GetNodeList ("relate");
		
		foreach (XMLNode node in nodes) 
		{
			ActionEffectModel model = new ActionEffectModel ();
			
			int main = int.Parse (node.GetAttribute ("actor_main"));
			
			model.actorMain = ((PropType)main);
			model.actorSub = int.Parse (node.GetAttribute ("actor_sub"));
			// The ID joins the digits of the main and sub types, so main 3 with sub 7 gives 37,
			// and main 3 with sub 17 gives 317.
			model.ID = long.Parse (main.ToString () + model.actorSub);
			
			// Five state effects are read from fixed attribute names; for example, the wakeup
			// attribute is filed under the Waken state.
			model.AddEffect (FSMStateType.Sleep, node.GetAttribute ("sleep"));
			model.AddEffect (FSMStateType.Waken, node.GetAttribute ("wakeup"));
			model.AddEffect (FSMStateType.Hurt, node.GetAttribute ("hurt"));
			model.AddEffect (FSMStateType.Dead, node.GetAttribute ("dead"));
			model.AddEffect (FSMStateType.Escape, node.GetAttribute ("escape"));
			
			list.Add (model);
		}
		
		return list;
	}
	
	public static List<AbilityEffectModel> ParseAbilityEffectConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (text);
		
		List<AbilityEffectModel> list = new List<AbilityEffectModel> ();
		
		List<XMLNode> nodes = reader.GetNodeList ("relate");
		
		foreach (XMLNode node in nodes) 
		{
			AbilityEffectModel model = new AbilityEffectModel ();

			model.ID = long.Parse (node.GetAttribute ("id"));
			
			// Shake is enabled only by the value 1.
			model.isShake = int.Parse (node.GetAttribute ("shake")) == 1 ? true : false;
			model.abilityType = ((AbilityType)(byte)(int.Parse (node.GetAttribute ("abi_type"))));
			model.abilityState = ((BufferStateType)(int.Parse (node.GetAttribute ("abi_state"))));
			
			// The act_hands attribute gives the action for the Hands state.
			model.AddAction (FSMStateType.Hands, int.Parse (node.GetAttribute ("act_hands")));

			// The effects and audios containers are optional and checked for null. An ability
			// without them gets no state effects or audio.
			XMLNode effectNodes = reader.GetNode (node, "effects");

			//特效信息
			if (effectNodes != null) 
			{
				List<XMLNode> effectList = reader.GetNodeList (effectNodes, "effect");
				
				if (effectList != null && effectList.Count > 0) 
				{
					foreach (XMLNode effect in effectList) 
					{
						// Each effect's state number is cast straight to FSMStateType and paired
						// with the effect id.
						int state = int.Parse(effect.GetAttribute("state"));
						model.AddEffect((FSMStateType)state, int.Parse (effect.GetAttribute ("id")));
					}
				}
			}

			XMLNode audioNodes = reader.GetNode (node, "audios");
			
			//语音信息
			if (audioNodes != null) 
			{
				List<XMLNode> audioList = reader.GetNodeList (audioNodes, "audio");
				
				if (audioList != null && audioList.Count > 0) 
				{
					foreach (XMLNode audio in audioList) 
					{
						// Audio entries follow the same pattern, mapping a state number to an
						// audio id.
						int state = int.Parse(audio.GetAttribute("state"));
						model.AddAudio((FSMStateType)state, int.Parse (audio.GetAttribute ("id")));
					}
				}
			}
			
			list.Add (model);
		}
		
		return list;
	}

	public static List<RaceInfo> ParseRaceConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (text);
		
		List<RaceInfo> list = new List<RaceInfo> ();
		
		List<XMLNode> nodes = reader.GetNodeList ("race");
		
		foreach (XMLNode node in nodes) 
		{
			RaceInfo info = new RaceInfo ();

			info.type = ((ActorRaceType)(int.Parse(node.GetAttribute("type"))));
			info.name = node.GetAttribute ("name");
			info.sprite = node.GetAttribute ("sprite");
			info.asset = node.GetAttribute ("asset");
			info.desc = node.GetAttribute ("desc");
			info.remark = node.GetAttribute ("remark");
			// The race's attribute type is read through an int-to-byte cast before the enum cast.
			info.attribute = (AttributeType)(byte)(int.Parse (node.GetAttribute ("attribute")));

			List<XMLNode> lifes = reader.GetNodeList (node, "life");
			
			if (lifes != null) 
			{
				foreach (XMLNode life in lifes) 
				{
					// Each life element becomes an AttributeModel whose ID is the age and whose
					// attributes come from the life element's own attributes.
					AttributeModel model = new AttributeModel();
					model.ID = int.Parse(life.GetAttribute("age"));
					model.AddInfos(ParseNodeAttribute(life));

					info.AddLifeInfo(model);
				}
			}
			
			list.Add (info);
		}
		
		return list;
	}

	public static GuideModel ParseGuideConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (text);
		
		GuideModel n = new GuideModel ();
		
		List<XMLNode> nodes = reader.GetNodeList ("guide");
		
		foreach (XMLNode node in nodes) 
		{
			GuidePhaseInfo info = new GuidePhaseInfo ();

			info.id = int.Parse(node.GetAttribute("id"));
			info.data = node.GetAttribute("data");
			info.asset = node.GetAttribute("asset");
			// The open_menu text is split into menu ids.
			info.openMneus = StringUtil.StringToInts (node.GetAttribute ("open_menu"));
			// Any battle value above 0 marks the step as a battle step.
			info.battle = int.Parse (node.GetAttribute ("battle")) > 0 ? true : false;

			List<XMLNode> conditions = reader.GetNodeList (node, "condition");

			if (conditions != null) 
			{
				foreach (XMLNode condition in conditions) 
				{
					// Condition types are cast straight from integers, and each type and value
					// pair is added in document order.
					ConditionTypeEnum type = ((ConditionTypeEnum)(int.Parse (condition.GetAttribute ("type"))));
					int value = int.Parse (condition.GetAttribute ("value"));
					info.AddCondition (type, value);
				}
			}

			// Steps are added in the order the guide elements appear.
			n.AddStep (info);
		}
		
		return n;
	}

	public static MissionModel ParseMissionConfig (string text)
	{
		if (string.IsNullOrEmpty (text)) 
		{
			return null;
		}
		
		XMLReader reader = new XMLReader (text);
		
		MissionModel model = new MissionModel ();
		
		List<XMLNode> nodes = reader.GetNodeList ("mission");
		
		foreach (XMLNode node in nodes) 
		{
			MissionInfo info = new MissionInfo ();
			info.id = int.Parse(node.GetAttribute("id"));
			// The pre attribute is the id of the mission that comes before this one.
			info.preID = int.Parse(node.GetAttribute("pre"));
			info.name = node.GetAttribute ("name");
			info.description = node.GetAttribute ("desc");
			info.spritePath = node.GetAttribute ("sprite");

			// Conditions sit under a conditions container, which is looked up on the mission
			// element.
			XMLNode condition = reader.GetNode(node, "conditions");

			List<XMLNode> conditions = reader.GetNodeList (condition, "condition");

			if (conditions != null) 
			{
				foreach (XMLNode cond in conditions) 
				{
					ConditionTypeEnum type = ((ConditionTypeEnum)(int.Parse (cond.GetAttribute ("type"))));
					int value = int.Parse (cond.GetAttribute ("value"));
					info.AddCondition (type, value);
				}
			}

			// Every mission must have an awards child: its four currency attributes are read
			// without a null check, and reading them on a missing node would fail.
			XMLNode aw = reader.GetNode (node, "awards");

			info.money = int.Parse (aw.GetAttribute ("fanscoin"));
			info.gem = int.Parse (aw.GetAttribute ("diamond"));
			info.power = int.Parse (aw.GetAttribute ("power"));
			info.exp = int.Parse (aw.GetAttribute ("exp"));

			List<XMLNode> awards = reader.GetNodeList (aw, "prop");

			if (awards != null) 
			{
				foreach (XMLNode a in awards) 
				{
					// Each prop child of awards adds an award of a prop id with a count.
					int id = int.Parse(a.GetAttribute("id"));
					int number = int.Parse(a.GetAttribute("number"));

					info.AddAward(id, number);
				}
			}
			
			model.AddInfo (info);
		}
		
		return model;
	}

	public static ConvertAttributeInfo ParseConvertConfig (string xml)
	{
		if (string.IsNullOrEmpty (xml)) 
		{
			// Empty input returns the type's default value rather than a null literal.
			return default(ConvertAttributeInfo);
		}
		
		XMLReader reader = new XMLReader (xml);
		
		List<XMLNode> nodes = reader.GetNodeList ("attribute");

		ConvertAttributeInfo info = new ConvertAttributeInfo ();

		if (nodes != null) 
		{
			foreach (XMLNode node in nodes) 
			{
				// Each attribute element adds one conversion rule from one attribute type to
				// another. The offset and basic values are floats and the maximum is an integer;
				// the from and to values pass through an int-to-byte cast before the enum cast.
				info.AddInfo (new ConvertInfo () {
					// 原属性
					form = (AttributeType)(byte)(int.Parse (node.GetAttribute ("from"))),
					// 目标属性
					to = (AttributeType)(byte)(int.Parse (node.GetAttribute ("to"))),
					// 转化偏移
					offset = float.Parse (node.GetAttribute ("value_off")),
					// 转化初始值
					basic = float.Parse (node.GetAttribute ("value_basic")),
					// 转化最大值
					max = int.Parse (node.GetAttribute ("value_max"))
				});
			}
		}
		
		return info;
	}
}
