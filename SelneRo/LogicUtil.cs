/*
 * Stateless static helpers for the game's UI and logic: arrow directions toward screen edges or
 * between points, grid slot positions, on-screen tests, letter labels for numbers, rotation
 * angles, goal and condition checks, score grading, enum-to-text lookups and upgrade eligibility.
 * Most methods depend only on their arguments. The condition and upgrade checks read the current
 * player from GameSession.Instance.account.owner and config from ConfigContext.Instance, so they
 * need a loaded session. Text comes from ZLanguageManager keys, and the UpgradeInfo built by
 * CheckCorpsMemberUp is what GetUpgradeTip turns into a message.
 */
using System.Collections.Generic;

using UnityEngine;

using SelneRo.IO.Model;
using SelneRo.IO.Util;

using ZStart.Core.Model;
using ZStart.Core.View;
using ZStart.Core.Enum;
using ZStart.Core.Controller;
using ZStart.Core.Manager;

/// <summary>
/// Serializable so Unity can serialize the two public fields.
/// </summary>
[System.Serializable]
public class GUIFadeScore
{
    public int score;

    public int tick;
}

public class LogicUtil
{

    /// <summary>
    /// Private constructor: LogicUtil is used only through its static members.
    /// </summary>
    private LogicUtil()
    {

    }


    public static bool IsMatchPhoneNumber(string phone)
    {
        // Accepts an optional "86" or "+86" prefix, an optional 0, then an 11-digit number
        // starting with 1 followed by 3, 4, 5 or 8. For example "13812345678" and "+8613812345678"
        // match, while "17012345678" does not. A null phone makes Regex.IsMatch throw.
        string pattern = "^((\\+)?86|((\\+)?86)?)0?1[3458]\\d{9}$";
        return System.Text.RegularExpressions.Regex.IsMatch(phone, pattern);
    }

    #region Position 屏幕坐标
    /// <summary>
    /// 获取箭头方向
    /// </summary>
    public static ArrowDirectionEnum GetArrowDirection(Vector3 screenPos)
    {
        // wLength and hLength are distances to the right and top edges. A point in the left half
        // (wLength above half the width) gets Right, and a point in the lower half gets Top, so
        // the arrow points toward the farther side.
        float wLength = Screen.width - screenPos.x; //x距边界距离
        float hLength = Screen.height - screenPos.y; //y距边界距离

        Vector2 mid = new Vector2(Screen.width * 0.5F, Screen.height * 0.5F);

        ArrowDirectionEnum wDirection = ArrowDirectionEnum.None;
        ArrowDirectionEnum hDirection = ArrowDirectionEnum.None;

        if (wLength > mid.x)
            wDirection = ArrowDirectionEnum.Right;
        else
            wDirection = ArrowDirectionEnum.Left;
        if (hLength > mid.y)
            hDirection = ArrowDirectionEnum.Top;
        else
            hDirection = ArrowDirectionEnum.Bottom;

        ArrowDirectionEnum outcome = ArrowDirectionEnum.Top;
        // xx and yy are the larger of the two edge distances on each axis, and the axis with the
        // larger one wins. On a 1000x500 screen, (100,250) gives wLength 900 (Right) and hLength
        // 250 (not above 250, so Bottom). xx 900 beats yy 250, so the result is Right.
        float xx = Mathf.Abs(wLength) > screenPos.x ? Mathf.Abs(wLength) : screenPos.x;
        float yy = Mathf.Abs(hLength) > screenPos.y ? Mathf.Abs(hLength) : screenPos.y;
        if (xx > yy)
        {
            outcome = wDirection;
        }
        else
        {
            outcome = hDirection;
        }
        return outcome;
    }
    #endregion

    #region Position 屏幕坐标
    /// <summary>
    /// 获取移动箭头角度
    /// </summary>
    public static ArrowDirectionEnum GetArrowDirection(Vector3 fromPos, Vector3 toPos)
    {
        // The z component is dropped. flag equals -dir.y and flag2 equals -dir.x, so Top means the
        // target lies more than 1 unit below the source, and Right means it lies more than 1 unit
        // to its left.
        Vector2 dir = (Vector2)(toPos - fromPos);
        float flag = Vector2.Dot(Vector2.down, dir); // 比较是否在中线 y>0 -
        float flag2 = Vector2.Dot(Vector2.left, dir); //比较是否在中线 x>0  -
        ArrowDirectionEnum direciton = ArrowDirectionEnum.None;
        // Differences within ±1 on y count as level. In that band only the sign of x decides, so a
        // zero or exactly vertical-neutral vector falls to Left.
        if (flag > 1)
        {
            if (flag2 > 1)
            {
                direciton = ArrowDirectionEnum.TopRight;
            }
            else if (flag2 < -1)
            {
                direciton = ArrowDirectionEnum.TopLeft;
            }
            else
            {
                direciton = ArrowDirectionEnum.Top;
            }
        }
        else if (flag < -1)
        {
            if (flag2 > 1)
            {
                direciton = ArrowDirectionEnum.BottomRight;
            }
            else if (flag2 < -1)
            {
                direciton = ArrowDirectionEnum.BottomLeft;
            }
            else
            {
                direciton = ArrowDirectionEnum.Bottom;
            }
        }
        else
        {
            if (flag2 > 0)
            {
                direciton = ArrowDirectionEnum.Right;
            }
            else
            {
                direciton = ArrowDirectionEnum.Left;
            }
        }

        return direciton;
    }
    #endregion

    #region Position 世界坐标

    /// <summary>
    /// 获取某个占位，世界中点坐标
    /// </summary>
    public static Vector2 GetWorldNodePosition(SlotInfo solt, Vector2 size, SlotInfo world)
    {
        // Slot row and column are 1-based, and neighbouring slots sit half a cell apart. offset is
        // a quarter of the grid extent. With size (100,100) on a 4x4 world, slot (1,1) gives
        // (-100,100) and column 4 gives x 50. Rows grow downward.
        Vector3 position = Vector3.zero;
        Vector2 offset = new Vector2(size.x * world.column * 0.5f * 0.5f, size.y * world.row * 0.5f * 0.5f);
        position.y = -size.y * (solt.row - 1) * 0.5f + offset.y;
        position.x = (size.x * (solt.column - 1) * 0.5f) - offset.x;
        return position;
    }

    /// <summary>
    /// 获取某个占位，左下角坐标 世界坐标
    /// </summary>
    public static Vector2 GetPopSlotPosition(bool up, SlotInfo solt, Vector2 size, SlotInfo world)
    {
        Vector3 position = Vector3.zero;
        // offset is half the grid extent, so the result is a cell centre in a grid centred on the
        // origin. With size (100,100) on a 4x4 world, column 1 gives x = 0 - 200 + 50 = -150.
        Vector2 offset = new Vector2(size.x * world.column * 0.5f, size.y * world.row * 0.5f);
        // up mirrors the y axis so that row 1 is at the top. Row 1 gives y 150 when up and -150
        // otherwise.
        if (up)
        {
            position.y = -(size.y * (solt.row - 1) - offset.y + size.y * 0.5f);
            position.x = size.x * (solt.column - 1) - offset.x + size.x * 0.5f;
        }
        else
        {
            position.y = size.y * (solt.row - 1) - offset.y + size.y * 0.5f;
            position.x = size.x * (solt.column - 1) - offset.x + size.x * 0.5f;
        }

        return position;
    }
    #endregion


    #region UI
    public static bool IsInScreen(RectTransform target, float rate)
    {
        // The rect starts at the converted centre minus half the size, but only its width and
        // height are scaled by rate. Rate therefore grows or shrinks it from its lower-left
        // corner. Any overlap with the screen counts as visible.
        Vector3 temp = ZUIController.UIToScreen(target.position);

        float width = target.rect.width;
        float height = target.rect.height;

        Rect objectRect = new Rect(temp.x - width * 0.5f, temp.y - height * 0.5f, width * rate, height * rate);
        Rect screenRect = new Rect(0f, 0, Screen.width, Screen.height);

        if (screenRect.Overlaps(objectRect))
            return true;

        return false;
    }

    /// <summary>
    /// Returns true if the given screen-space rect overlaps the screen at all, even by a sliver.
    /// </summary>
    public static bool IsInScreen(Rect rect)
    {
        Rect screenRect = new Rect(0f, 0, Screen.width, Screen.height);
        if (screenRect.Overlaps(rect))
            return true;

        return false;
    }

    //返回自适应的偏移量
    public static Vector2 GetOffPositionInScreen(Vector2 orgin, Vector2 size, bool horizontal)
    {
        // Only the horizontal case is handled; with horizontal false the offset stays zero.
        Vector2 adapterOffPos = Vector2.zero;

        if (horizontal)
        {
            float dis = size.x * 0.5f;

            //left
            float left = dis + orgin.x;

            float adapter = 0f;

            // 640 is the fixed right limit used here. For size.x 200 and orgin.x 600, the right
            // edge lands at 700, giving an offset of (-60,0).
            if (left > 640)
            {
                adapter = left - 640;
                adapterOffPos = new Vector2(-adapter, 0);
            }

            //right
            if (orgin.x < dis)
            {
                adapter = size.x * 0.5f - orgin.x;
                adapterOffPos = new Vector2(adapter, 0);
            }
        }

        return adapterOffPos;
    }
    #endregion

    #region 装备相关方法
    /// <summary>
    /// 数字转换为 字母
    /// </summary>
    public static string IntToCharactor(int num)
    {
        // Bijective base-26 labels: 1 gives "A", 26 "Z", 27 "AA", 52 "AZ" and 53 "BA". Zero and
        // negative input give an empty string.
        int mid = num / 26;
        int end = num % 26;
        string prefix = string.Empty;

        // A remainder of 0 means the last letter is Z, so the prefix borrows one from mid. For 52,
        // mid is 2 and end is 0, so the prefix is IntToCharactor(1)+"Z" = "AZ" and nothing more is
        // appended.
        if (mid == 1)
        {
            if (end == 0)
            {
                prefix = "Z";
            }
            else
            {
                prefix = "A";
            }
        }
        else if (mid > 1)
        {
            prefix = end == 0 ? IntToCharactor(mid - 1) + "Z" : IntToCharactor(mid);
        }

        string charA = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        char[] charArray = charA.ToCharArray();

        if (end > 0)
        {
            prefix += charArray[end - 1];
        }

        return prefix;
    }
    #endregion

    #region 物体角度方向
    /// <summary>
    /// 获取角度从2D X正方向顺时针角度
    /// </summary>
    public static Vector3 GetDirection2(Vector3 aimWPos, Vector3 emitWPos)
    {
        // Vector2.Angle gives the unsigned angle (0-180 degrees) from up. A target on the right
        // has its angle mirrored to 360 minus it, giving a 0-360 counterclockwise angle from up.
        // The extra 90 shifts the reference, so a target straight up yields 90 and one to the
        // right yields 360.
        Vector3 temp = (aimWPos - emitWPos).normalized;

        float rad = Vector2.Angle(Vector2.up, temp);
        float dot = Vector2.Dot(Vector2.right, temp);

        if (dot > 0) rad = 360 - rad;

        return new Vector3(0, 0, rad + 90);
    }
    #endregion

    #region 物体角度方向
    /// <summary>
    /// 获取角度
    /// </summary>
    public static Vector3 GetDirection(Vector3 aimWPos, Vector3 emitWPos)
    {
        // Same angle as GetDirection2 without the 90 offset. A target to the right gives 270 and
        // one to the left gives 90, ready to use as a z rotation.
        Vector3 temp = (aimWPos - emitWPos).normalized;

        float rad = Vector2.Angle(Vector2.up, temp);
        float dot = Vector2.Dot(Vector2.right, temp);

        if (dot > 0) rad = 360 - rad;

        return new Vector3(0, 0, rad);
    }
    #endregion


    #region 资产变化
    #region 以攻击力作为参考，潜力比例参考

    /// <summary>
    /// 占领地 占领潜力比例对应的地形颜色
    /// </summary>
    public static PropColorType GetOccupantQuality(OccupantModel model, float selfAttack)
    {
        // A null model counts as lowest quality.
        if (model == null) return PropColorType.Ash;

        // The score-to-attack ratio is scaled by 2.7, and the thresholds are strict. Score 50
        // against attack 100 gives 1.35, which is Purple, while exactly 1.4 is still Purple.
        float scale = model.score / selfAttack * 2.7F;

        if (scale > 1.4f) return PropColorType.Gold;
        else if (scale > 1.2f) return PropColorType.Purple;
        else if (scale > 0.8f) return PropColorType.Blue;
        else return PropColorType.Ash;
    }
    #endregion
    #endregion

    /// <summary>
    /// 条件准入（按类型，变量）
    /// </summary>
    public static bool IsConditioned(Dictionary<int, int> conditions)
    {
        // Null means no requirements. An empty dictionary also passes, because count and Count are
        // both 0.
        if (conditions == null) return true;
        RoleModel owner = GameSession.Instance.account.owner;

        // count tallies satisfied entries, and the result is true only when every entry passed.
        // Unknown condition types are never counted, so they always fail the whole check. Most
        // types are thresholds (>=), but OwnNode_PVE and Player_Invited need an exact match.
        int count = 0;
        foreach (KeyValuePair<int, int> condition in conditions)
        {
            ConditionTypeEnum type = (ConditionTypeEnum)condition.Key;

            if (type == ConditionTypeEnum.HomeCity)
            {
                if (owner.grade >= condition.Value) count++;
            }
            else if (type == ConditionTypeEnum.BattleCount)
            {
                int battle = owner.territory.battleCount;
                if (battle >= condition.Value) count++;
            }
            else if (type == ConditionTypeEnum.OwnNode_PVE)
            {
                if (owner.territory.GetPVENodeCount() == condition.Value)
                    count++;
            }
            else if (type == ConditionTypeEnum.Player_Invited)
            {
                if (owner.corps.GetMembersCount(false) == condition.Value)
                    count++;
            }
            else if (type == ConditionTypeEnum.Battle_Win)
            {
                if (owner.territory.winCount >= condition.Value)
                    count++;
            }
            else if (type == ConditionTypeEnum.Battle_Failed)
            {
                if (owner.territory.failedCount >= condition.Value)
                    count++;
            }
            else if (type == ConditionTypeEnum.VIP)
            {
                if (owner.VIP >= condition.Value)
                    count++;
            }
        }


        if (count == conditions.Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 目标提示
    /// </summary>
    public static string GetGoalTip(PopGoalTypeEnum type, int now, int dest)
    {
        string ret = string.Empty;

        // These goal types are minimums. Once met, the text shows the target; otherwise it shows
        // how many are still missing (dest - now). The key includes the enum name, e.g.
        // "Pop.Goal.Score".
        if (type == PopGoalTypeEnum.Carom_1 ||
            type == PopGoalTypeEnum.Bomb_Race ||
            type == PopGoalTypeEnum.Bomb_Shape ||
            type == PopGoalTypeEnum.Block_Ice ||
            type == PopGoalTypeEnum.Block_Snow ||
            type == PopGoalTypeEnum.Rescue_Prop ||
            type == PopGoalTypeEnum.Energy_Number ||
            type == PopGoalTypeEnum.Carom_3 ||
            type == PopGoalTypeEnum.Carom_4 ||
            type == PopGoalTypeEnum.Carom_2 ||
            type == PopGoalTypeEnum.Score)
        {
            if (now >= dest)
                ret = ZLanguageManager.GetPopupwin("Pop.Goal." + type, dest);
            else
                ret = ZLanguageManager.GetPopupwin("Pop.Unreach." + type, (dest - now));
        }
        else if (type == PopGoalTypeEnum.Batch_Max)
        {
            // Batch_Max is a ceiling: it is met while now <= dest, and otherwise the text shows
            // the excess. Any other goal type yields an empty string.
            if (now <= dest)
                ret = ZLanguageManager.GetPopupwin("Pop.Goal." + type, dest);
            else
                ret = ZLanguageManager.GetPopupwin("Pop.Unreach." + type, Mathf.Abs(dest - now));
        }
        return ret;
    }

    /// <summary>
    /// 条件准入（按类型，变量）
    /// </summary>
    public static bool IsConditioned(PopGoalTypeEnum type, int now, int dest)
    {
        // The enum's default value (0) is treated as a plain at-least goal. This mirrors
        // GetGoalTip's rules: minimum types need now >= dest, Batch_Max needs now <= dest, and
        // other types fail.
        if (type == default(PopGoalTypeEnum))
        {
            if (now >= dest)
                return true;
            return false;
        }
        else if (type == PopGoalTypeEnum.Carom_1 ||
            type == PopGoalTypeEnum.Bomb_Race ||
            type == PopGoalTypeEnum.Bomb_Shape ||
            type == PopGoalTypeEnum.Block_Ice ||
            type == PopGoalTypeEnum.Block_Snow ||
            type == PopGoalTypeEnum.Rescue_Prop ||
            type == PopGoalTypeEnum.Energy_Number ||
            type == PopGoalTypeEnum.Carom_3 ||
            type == PopGoalTypeEnum.Carom_4 ||
            type == PopGoalTypeEnum.Carom_2 ||
            type == PopGoalTypeEnum.Score)
        {
            if (now >= dest)
                return true;
            return false;
        }
        else if (type == PopGoalTypeEnum.Batch_Max)
        {
            if (now > dest)
                return false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 变色种类
    /// </summary>
    public static ActorRaceType GetRaceType(PopStateEnum state)
    {
        // This maps pop state to race, the inverse of GetPopCellState. Every branch assigns race,
        // so any non-race state gives None.
        ActorRaceType race = ActorRaceType.Yellow;

        if (state == PopStateEnum.Race_Green)
            race = ActorRaceType.Green;
        else if (state == PopStateEnum.Race_Magenta)
            race = ActorRaceType.Magenta;
        else if (state == PopStateEnum.Race_Blue)
            race = ActorRaceType.Blue;
        else if (state == PopStateEnum.Race_Yellow)
            race = ActorRaceType.Yellow;
        else if (state == PopStateEnum.Race_Red)
            race = ActorRaceType.Red;
        else
            race = ActorRaceType.None;

        return race;
    }

    /// <summary>
    /// 获取物体状态从类型
    /// </summary>
    public static PopStateEnum GetPopCellState(ActorRaceType race)
    {
        // Any race without a matching state, including None, becomes Block.
        PopStateEnum state = PopStateEnum.Block;

        if (race == ActorRaceType.Green)
            state = PopStateEnum.Race_Green;
        else if (race == ActorRaceType.Magenta)
            state = PopStateEnum.Race_Magenta;
        else if (race == ActorRaceType.Blue)
            state = PopStateEnum.Race_Blue;
        else if (race == ActorRaceType.Yellow)
            state = PopStateEnum.Race_Yellow;
        else if (race == ActorRaceType.Red)
            state = PopStateEnum.Race_Red;
        else
            state = PopStateEnum.Block;

        return state;
    }

    /// <summary>
    /// 合成个数
    /// </summary>
    public static int GetComposeCount(MaterialComposeInfo info, int fromNum)
    {
        int from = info.fromCount;
        int to = info.toCount;

        // A from or to count below 1 yields 0, which also avoids dividing by zero.
        if (from < 1 || to < 1) return 0;

        // Multiplying before the integer division keeps small ratios from truncating to zero:
        // fromNum 3, to 2, from 3 gives 6/3 = 2. The result is floored, so fromNum 10 with 3-to-1
        // gives 3.
        return fromNum * to / from;
    }

    /// <summary>
    /// 关卡评分
    /// </summary>
    public static string GetScoreTip(int score)
    {
        // The bands are strict, so exactly 4000 is grade 4 and anything at or below 2400,
        // including negative scores, is grade 1. GetScoreSprite uses the same thresholds.
        if (score > 4000)
        {
            return ZLanguageManager.GetPopupwin("Score.Grade.5");
        }
        else if (score > 3600)
        {
            return ZLanguageManager.GetPopupwin("Score.Grade.4");
        }
        else if (score > 3000)
        {
            return ZLanguageManager.GetPopupwin("Score.Grade.3");
        }
        else if (score > 2400)
        {
            return ZLanguageManager.GetPopupwin("Score.Grade.2");
        }
        else
        {
            return ZLanguageManager.GetPopupwin("Score.Grade.1");
        }
    }

    /// <summary>
    /// 关卡评分图标
    /// </summary>
    public static Sprite GetScoreSprite(int score, bool gray)
    {
        // gray chooses between the two star attribute sets; the score bands and sprite levels are
        // the same in both.
        if (gray)
        {
            if (score > 4000)
            {
                return ZIconController.Instance.GetAttributeSprite(AttributeType.j_抽象星星, ZSpriteState.五级);
            }
            else if (score > 3600)
            {
                return ZIconController.Instance.GetAttributeSprite(AttributeType.j_抽象星星, ZSpriteState.四级);
            }
            else if (score > 3000)
            {
                return ZIconController.Instance.GetAttributeSprite(AttributeType.j_抽象星星, ZSpriteState.三级);
            }
            else if (score > 2400)
            {
                return ZIconController.Instance.GetAttributeSprite(AttributeType.j_抽象星星, ZSpriteState.二级);
            }
            else
            {
                return ZIconController.Instance.GetAttributeSprite(AttributeType.j_抽象星星, ZSpriteState.一级);
            }
        }
        else
        {
            if (score > 4000)
            {
                return ZIconController.Instance.GetAttributeSprite(AttributeType.j_彩色星星, ZSpriteState.五级);
            }
            else if (score > 3600)
            {
                return ZIconController.Instance.GetAttributeSprite(AttributeType.j_彩色星星, ZSpriteState.四级);
            }
            else if (score > 3000)
            {
                return ZIconController.Instance.GetAttributeSprite(AttributeType.j_彩色星星, ZSpriteState.三级);
            }
            else if (score > 2400)
            {
                return ZIconController.Instance.GetAttributeSprite(AttributeType.j_彩色星星, ZSpriteState.二级);
            }
            else
            {
                return ZIconController.Instance.GetAttributeSprite(AttributeType.j_彩色星星, ZSpriteState.一级);
            }
        }

    }

    /// <summary>
    /// 获取异常状态描述
    /// </summary>
    public static string GetHttpStateTip(HttpStateType state)
    {
        // Any state other than these three returns an empty string.
        string ret = string.Empty;

        if (state == HttpStateType.NoResponse)
        {
            ret = ZLanguageManager.GetException("Alert.Http.NoResponse");
        }
        else if (state == HttpStateType.TimeOut)
        {
            ret = ZLanguageManager.GetException("Alert.Http.TimeOut");
        }
        else if (state == HttpStateType.Noexited)
        {
            ret = ZLanguageManager.GetException("Alert.Http.Noexited");
        }

        return ret;
    }

    /// <summary>
    /// 获取服务器状态描述
    /// </summary>
    public static string GetStateTip(ServerStateEnum state)
    {
        string ret = string.Empty;

        // Recommend reuses the Free text, and unlisted states give an empty string.
        if (state == ServerStateEnum.Busy)
        {
            ret = ZLanguageManager.GetPopupwin("Lobby.State.Busy");
        }
        else if (state == ServerStateEnum.Free)
        {
            ret = ZLanguageManager.GetPopupwin("Lobby.State.Free");
        }
        else if (state == ServerStateEnum.Full)
        {
            ret = ZLanguageManager.GetPopupwin("Lobby.State.Full");
        }
        else if (state == ServerStateEnum.Maintain)
        {
            ret = ZLanguageManager.GetPopupwin("Lobby.State.Maintain");
        }
        else if (state == ServerStateEnum.Recommend)
        {
            ret = ZLanguageManager.GetPopupwin("Lobby.State.Free");
        }

        return ret;
    }

    /// <summary>
    /// 获取升级描述
    /// </summary>
    public static string GetUpgradeTip(UpgradeInfo info)
    {
        // The parameters passed differ by state, so CheckCorpsMemberUp's Less_Territory result
        // (paramInt = required grade) feeds directly into the territory message. States without a
        // case, such as Create_Could, return an empty string.
        switch (info.state)
        {
            case global::UpStateEnum.Unknow:
                return ZLanguageManager.GetException("Alert.Upgrade.Unknow");
            case global::UpStateEnum.Less_Grade:
                return ZLanguageManager.GetException("Alert.Upgrade.LessGrade", info.paramStr, info.paramInt);
            case global::UpStateEnum.Less_Resource:
                return ZLanguageManager.GetException("Alert.Upgrade.LessResource");
            case global::UpStateEnum.Superior:
                return ZLanguageManager.GetException("Alert.Upgrade.Max");
            case global::UpStateEnum.Up_Could:
                return ZLanguageManager.GetException("Alert.Upgrade.Up");
            case global::UpStateEnum.Up_Learning:
                return ZLanguageManager.GetException("Alert.Upgrade.Learning");
            case global::UpStateEnum.Less_Building:
                return ZLanguageManager.GetException("Alert.Upgrade.LessBuild", info.paramStr);
            case global::UpStateEnum.Less_Territory:
                return ZLanguageManager.GetException("Alert.Upgrade.LessTerritory", info.paramInt);
            case global::UpStateEnum.Limit_Grade:
                return ZLanguageManager.GetException("Alert.Upgrade.LimitGrade", info.paramStr);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 检测世界点占领
    /// </summary>
    public static bool CheckIslandAttack(WorldNodeModel island, out int cost)
    {
        // The cost formula starts from num 0, so cost is always 100. cost is assigned before
        // either return, satisfying the out contract.
        RoleModel owner = GameSession.Instance.account.owner;

        int num = 0;
        cost = num * 300 + 100;

        if (owner.gem.basic < cost) return false;

        return true;
    }

    /// <summary>
    /// 是否可升级联盟队员
    /// </summary>
    public static bool IsCorpsMemberUp(CorpsMemberModel model)
    {
        if (model == null) return false;

        // The config for the next grade is looked up. None means the member is already at the top
        // grade. Unlike CheckCorpsMemberUp, resources are not checked here.
        CorpsUpModel upInfo = ConfigContext.Instance.GetCorpsUp(model.upGrade + 1);
        if (upInfo == null) return false;

        RoleModel owner = GameSession.Instance.account.owner;
        if (owner.grade < upInfo.buildGrade) return false;

        return true;
    }

    /// <summary>
    /// 检测联盟队员升级
    /// </summary>
    public static UpgradeInfo CheckCorpsMemberUp(CorpsMemberModel model)
    {
        UpgradeInfo ret = new UpgradeInfo();

        // The checks run in order and the first failure decides the state: a null model gives
        // Create_Could, a missing next-grade config gives Superior, an owner grade too low gives
        // Less_Territory, and missing resources give Less_Resource.
        if (model == null)
        {
            ret.state = UpStateEnum.Create_Could;
            return ret;
        }

        CorpsUpModel upInfo = ConfigContext.Instance.GetCorpsUp(model.upGrade + 1);
        if (upInfo == null)
        {
            ret.state = UpStateEnum.Superior;
            return ret;
        }
        RoleModel owner = GameSession.Instance.account.owner;

        if (owner.grade < upInfo.buildGrade)
        {
            ret.state = UpStateEnum.Less_Territory;
            ret.paramStr = string.Empty;
            ret.paramInt = upInfo.buildGrade;
            return ret;
        }

        // A non-empty collection in the returned model is treated as a shortage of required
        // resources.
        AttributeModel temp = ConsumeUtil.CheckResourceEnough(owner.resource, upInfo.rely);
        if (temp.collection.Count > 0)
        {
            ret.state = UpStateEnum.Less_Resource;
            return ret;
        }

        ret.state = UpStateEnum.Up_Could;

        return ret;
    }
}
