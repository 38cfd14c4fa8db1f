/*
 * Holds one level's settings for a corps building: the grid slots it opens, its core slot, the
 * prerequisite building and level, skill limits and the skill templates it unlocks, plus an
 * AttributeModel of stats. Skill templates are kept in an int list and exposed through a string
 * property that parses and formats them. Tile strings are turned into slots by PropUtil. Copy lets
 * the base class copy the shared building fields first and then pulls in this level's own fields.
 */
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Util;
using ZStart.Core.Model;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 军团建筑属性
    /// </summary>
    public class BuildAttributeModel : BuildBaseModel
    {
        /// <summary>
        /// 开放格子
        /// </summary>
        public List<SlotInfo> openTiles;
        /// <summary>
        /// 核心位置
        /// </summary>
        public SlotInfo centerPosition;
        /// <summary>
        /// 当前等级是否使用
        /// </summary>
        public bool isUsed = false;
        /// <summary>
        /// 前置建筑前缀
        /// </summary>
        public int preBuild = 0;
        /// <summary>
        /// 前置前缀建筑等级
        /// </summary>
        public int preGrade = 0;
        /// <summary>
        /// 前缀等级可占领地块数
        /// </summary>
        public int preTerritory = 0;
        /// <summary>
        /// 技能可升级上限
        /// </summary>
        public int skillUpMax = 0;
        /// <summary>
        /// 出生技能模板ID
        /// </summary>
        public int bornSkill = 0;

        /// <summary>
        /// 开放技能
        /// </summary>
        private List<int> _skillTemplets = null;

        /// <summary>
        /// 开放技能
        /// </summary>
        public string openSkills
        {
            // Formats the live template list through ListUtil; the list is created in the
            // constructor, so the getter works right after construction.
            get { return ListUtil.ArrayToString<int>(_skillTemplets.ToArray()); }
            set
            {
                // The list is cleared before parsing, so a value that StringToInts cannot turn
                // into an array leaves no skills rather than the previous ones.
                _skillTemplets.Clear();
                int[] templets = StringUtil.StringToInts(value);
                if (templets != null)
                    _skillTemplets.AddRange(templets);
            }
        }

        /// <summary>
        /// 开放技能数量
        /// </summary>
        public int skillCount { get { return _skillTemplets.Count; } }

        /// <summary>
        /// Created once in the constructor and never replaced; Copy writes into this same instance,
        /// so a reference taken from the attribute property keeps seeing later copies.
        /// </summary>
        private AttributeModel _attribute = null;
        /// <summary>
        /// 属性数据对象
        /// </summary>
        public AttributeModel attribute { get { return _attribute; } }

        /// <summary>
        /// 构造方法
        /// </summary>
        public BuildAttributeModel()
        {
            _attribute = new AttributeModel();
            openTiles = new List<SlotInfo>();
            _skillTemplets = new List<int>();
        }

        /// <summary>
        /// 增加开放位置信息
        /// </summary>
        /// <param name="tiles"></param>
        public void AddOpenTile(string tiles)
        {
            // When parsing gives null the method returns before clearing, so the previous open
            // tiles are kept; otherwise they are replaced, not appended to.
            SlotInfo[] positions = SelneRo.IO.Util.PropUtil.StringToSlots(tiles);
            if (positions == null)
                return;
            openTiles.Clear();
            openTiles.AddRange(positions);
        }

        /// <summary>
        /// Linear scan that matches a slot on both row and column; an empty tile list gives false.
        /// </summary>
        public bool IsInOpenSlots(int row, int col)
        {
            for (int i = 0; i < openTiles.Count; i++)
            {
                if (openTiles[i].row == row && openTiles[i].column == col)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 是否是解锁技能
        /// </summary>
        /// <param name="templet"></param>
        /// <returns></returns>
        public bool IsOpenSkill(int templet)
        {
            for (int i = 0; i < _skillTemplets.Count; i++)
            {
                if (_skillTemplets[i] == templet)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only acts on the level fields when data is a BuildAttributeModel; other BuildBaseModel
        /// data gets the base fields only.
        /// </summary>
        public override void Copy(object data)
        {
            base.Copy(data);
            if (data is BuildAttributeModel)
            {
                BuildAttributeModel model = data as BuildAttributeModel;
                this.grade = model.grade;
                this.isUsed = model.isUsed;
                // The list reference is taken over, so both models share one tile list afterwards
                // and a later AddOpenTile on either clears it for both; skill templates below are
                // copied element by element instead.
                openTiles = model.openTiles;
                preBuild = model.preBuild;
                skillUpMax = model.skillUpMax;
                bornSkill = model.bornSkill;
                preGrade = model.preGrade;
                preTerritory = model.preTerritory;
                centerPosition = model.centerPosition;
                _skillTemplets.Clear();
                _skillTemplets.AddRange(model._skillTemplets);
                _attribute.Copy(model._attribute);
            }
        }
    }
}
