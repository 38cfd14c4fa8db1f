/*
 * Keeps the player's props in one list and marks props in use in two ways: a list of UIDs checked
 * by HasUsed, and an isUsed flag on each prop. AddUsedProp sets both markers and ClearUsedProps
 * resets both. packCount, freeProps and IsFullPack read the UID list, while the count, price and
 * filter queries read the flag. The filter queries return props not in use, sorted by descending
 * score or color. IsFullPack also stores the limit that freeProps applies.
 */
using System;
using ZStart.Core;
using System.Collections.Generic;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using SelneRo.IO.Util;

namespace SelneRo.IO.Model
{
    /// 背包信息
    [Serializable]
    public class PackModel : ZDataBase
    {
        [UnityEngine.SerializeField]
        private List<string> usedPropList;

        [UnityEngine.SerializeField]
        private List<PropBaseModel> propList;

        /// 有更新，可优化使性更新时只更新局部
        public bool isNew = false;

        /// <summary>
        /// Position cap used by freeProps, and replaced every time IsFullPack is called.
        /// </summary>
        private int packLimit=30;

        public List<PropBaseModel> allProps {
            get {
                return propList;
            }
        }

        /// 当前已装备数量
        public int packCount {
            get {
                // Counts props whose UID is absent from the used list, that is, props not in use.
                int num=0;
                for(int i=0;i<propList.Count;i++){
                    if(!HasUsed(propList[i].UID))num++;
                }
                return num;
            }
        }

        /// 未装备道具数量
        public List<PropBaseModel> freeProps {
            get {
                List<PropBaseModel> list=new List<PropBaseModel>();
                for(int i=0;i<propList.Count;i++){
                    // The i<packLimit test is on a prop's position in propList, not on how many
                    // were added. An unused prop beyond the first packLimit entries is therefore
                    // left out. Example: limit 30 and 35 props, with 10 used among the first 30,
                    // returns 20.
                    if(!HasUsed(propList[i].UID)&&i<packLimit)list.Add(propList[i]);
                }
                return list;
            }
        } 

        public PackModel()
        {
            propList = new List<PropBaseModel>();
            usedPropList=new List<string>();
        }

        public override void Dispose()
        {
            for(int i=0;i<propList.Count;i++){
                propList[i].Dispose();
            }
            propList.Clear();
            usedPropList.Clear();
        }

        /// 属性是否装满
        public bool IsFullPack(int max)
        {
            // Side effect: max becomes the limit that freeProps uses. The pack is full when the
            // number of unused props reaches max.
            packLimit=max;
            int num=0;
            for(int i=0;i<propList.Count;i++){
                if(!HasUsed(propList[i].UID))num++;
            }
            return num>=max;
        }

        /// 添加新道具
        public void AddProp(PropBaseModel info)
        {
            // Sets isNew for any prop added here, whereas UpdateProp skips the flag for money.
            isNew=true;
            propList.Add(info);
        }

        /// <summary>
        /// 更新道具
        /// </summary>
        public void UpdateProp(PropBaseModel info)
        {
            PropBaseModel prop =GetProp(info.UID);
            // An unknown UID is appended, and isNew is set unless the prop is money. For a known
            // UID only number is copied, and the stored prop's other fields stay as they are.
            if (prop == null) {
                if(info.mainType!=PropType.Money)isNew=true;
                propList.Add (info);
            } else {
                prop.number=info.number;
            }
        }

        /// <summary>
        /// 更新道具
        /// </summary>
        public void AddProps(PropBaseModel[] list)
        {
            // Replaces the whole list without disposing the old props or touching the used UID
            // list.
            propList.Clear();
            propList.AddRange(list);
        }

        /// 更新已使用道具
        public void AddUsedProp(string uid)
        {
            // The UID is added even when no prop matches it, and again if it is already present.
            // Each RemoveProp call removes only one copy.
            usedPropList.Add(uid);
            PropBaseModel prop = GetProp(uid);
            if (prop != null)
                prop.isUsed = true;
        }

        /// 清除已消失的道具
        public void ClearProps(List<long> props)
        {
            List<int> list = new List<int> ();
            for (int i=0; i<propList.Count; i++) {
                // Collects the indexes of props whose ID is not in the kept list, then removes
                // them from the highest index down so the remaining indexes stay valid. Removed
                // props are not disposed.
                if(!props.Contains(propList[i].ID))list.Add(i);
            }
            for(int i=list.Count-1;i>=0;i--){
                propList.RemoveAt(list[i]);
            }
        }

        /// <summary>
        /// 清除使用中的道具
        /// </summary>
        public void ClearUsedProps()
        {
            // Clears both used markers so that HasUsed and isUsed agree again.
            usedPropList.Clear();
            for(int i=0;i<propList.Count;i++){
                propList[i].isUsed=false;
            }
        }

        /// <summary>
        /// 道具是否已使用
        /// </summary>
        public bool HasUsed(string uid)
        {
            for (int i=0; i<usedPropList.Count; i++) {
                if(usedPropList[i]==uid)return true;
            }
            return false;
        }

        /// <summary>
        /// 移除道具
        /// </summary>
        public void RemoveProp(long id)
        {
            // Disposes and removes the first prop with this ID, then drops the first used entry
            // equal to the ID's decimal text. The used list holds UIDs, so this second step
            // matches only when a UID reads the same as the ID.
            for (int i=0; i<propList.Count; i++) {
                if(propList[i].ID==id){
                    propList[i].Dispose();
                    propList.RemoveAt(i);
                    break;
                }
            }
            for (int i=0; i<usedPropList.Count; i++) {
                if(usedPropList[i]==id.ToString()){
                    usedPropList.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 移除道具
        /// </summary>
        public void RemoveProp(string uid)
        {
            // Disposes and removes the first prop with this UID, then removes its first entry in
            // the used list.
            for (int i=0; i<propList.Count; i++) {
                if(propList[i].UID==uid){
                    propList[i].Dispose();
                    propList.RemoveAt(i);
                    break;
                }
            }
            for (int i=0; i<usedPropList.Count; i++) {
                if(usedPropList[i]==uid){
                    usedPropList.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 已装备的道具
        /// </summary>
        public bool HaveInPack(string uid)
        {
            // Searches freeProps, so it finds only unused props within the first packLimit
            // positions.
            List<PropBaseModel> list=freeProps;
            for (int i=0; i<list.Count; i++) {
                if(list[i].UID==uid)return true;
            }
            return false;
        }

        /// <summary>
        /// 获取道具
        /// </summary>
        public PropBaseModel GetProp(string uid)
        {
            for (int i=0; i<propList.Count; i++) {
                if(propList[i].UID==uid)return propList[i];
            }
            return null;
        }

        /// <summary>
        /// 获取道具
        /// </summary>
        public PropBaseModel GetProp(long id)
        {
            for (int i=0; i<propList.Count; i++) {
                if(propList[i].ID==id)return propList[i];
            }
            return null;
        }

        /// <summary>
        /// 获取道具
        /// </summary>
        public PropBaseModel GetProp(int templet)
        {
            for (int i=0; i<propList.Count; i++) {
                if(propList[i].templet==templet)return propList[i];
            }
            return null;
        }

        /// <summary>
        /// 获取道具
        /// </summary>
        public bool HasProp(string uid){
            // Returns true when the UID is found.
            return GetProp(uid)!=null;
        }

        /// <summary>
        /// 指定道具
        /// </summary>
        public PropBaseModel[] GetPropsInPack(string[] list)
        {
            List<PropBaseModel> result=new List<PropBaseModel>();
            for (int i=0; i<list.Length; i++) {
                PropBaseModel prop=GetProp(list[i]);
                // Keeps only props marked isUsed, skips unknown UIDs, and follows the order of the
                // input array.
                if(prop!=null && prop.isUsed)result.Add(prop);
            }
            return result.ToArray ();
        }

        /// <summary>
        /// 获取已佩带的道具
        /// </summary>
        public PropBaseModel GetPropInPack(PropType type, AttributeType kind)
        {
            // The candidates are unused props of the type, sorted by descending score, so the
            // highest-scoring prop that has the attribute is returned.
            List<PropBaseModel> props = GetPropsInPack(type);
            for (int i=0; i<props.Count; i++) {
                PropBaseModel item=props[i];
                if(item.attribute.HasAttribute(kind)){
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 道具列表
        /// </summary>
        public PropBaseModel[] GetPropsInPack(PropColorType color)
        {
            List<PropBaseModel> list=new List<PropBaseModel>();
            for (int i=0; i<propList.Count; i++) {
                if(color==propList[i].color && !propList[i].isUsed){
                    list.Add(propList[i]);
                }
            }
            // All entries here share one color, so CompareByColor reports them equal and the sort
            // imposes no order.
            list.Sort(CompareByColor);
            return list.ToArray();
        }

        /// <summary>
        /// 道具总量
        /// </summary>
        public int GetCountInPack(long id){
            for (int i=0; i<propList.Count; i++) {
                // Returns the number field of the first prop with this ID, a stack size, whereas
                // the other overloads count entries.
                if(propList [i].ID==id)return propList[i].number;
            }
            return 0;
        }

        /// <summary>
        /// 指定类型道具总数量
        /// </summary>
        public int GetCountInPack(ActorPartType part)
        {
            // Sums the per-type counts over the types that PropUtil maps to this part.
            List<PropType> types=PropUtil.GetTypesByPart(part);
            int num = 0;
            for (int i=0; i<types.Count; i++) {
                num+=GetCountInPack(types[i]);
            }
            return num;
        }

        /// <summary>
        /// 道具总量
        /// </summary>
        public int GetCountInPack(PropType type)
        { 
            int num = 0;
            for (int i=0; i<propList.Count; i++) {
                if(propList [i].mainType==type && !propList[i].isUsed){
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// 指定颜色道具总量
        /// </summary>
        public int GetCountInPack(PropColorType type)
        {
            int num = 0;
            for (int i=0; i<propList.Count; i++) {
                if(propList [i].color==type && !propList[i].isUsed){
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// 指定颜色道具出售的总价
        /// </summary>
        public int GetPriceInPack(PropColorType type)
        {
            // Adds each unused prop's basic Cost as a float and truncates the total. Example: 12.5
            // + 7.8 = 20.3 returns 20.
            float num = 0;
            for (int i=0; i<propList.Count; i++) {
                if(propList [i].color==type && !propList[i].isUsed)
                num+=propList[i].attribute.GetBasic (AttributeType.Cost);
            }
            return (int)num;
        }

        /// <summary>
        /// 指定道具类型
        /// </summary>
        public List<PropBaseModel> GetPropsInPack(ActorPartType part)
        {
            List<PropType> types = PropUtil.GetTypesByPart(part);
            List<PropBaseModel> props = new List<PropBaseModel> ();
            for (int i=0; i<types.Count; i++) {
                List<PropBaseModel> list = GetPropsInPack(types[i]);
                if(list.Count>0)props.AddRange(list);
            }
            // The merged per-type lists are sorted again so the result is ordered by score across
            // all types.
            props.Sort(CompareByAttack);
            return props;
        }

        /// <summary>
        /// 道具列表
        /// </summary>
        public List<PropBaseModel> GetPropsInPack(PropType type)
        {
            List<PropBaseModel> list=new List<PropBaseModel>();
            for (int i=0; i<propList.Count; i++) {
                if(propList[i].mainType==type && !propList[i].isUsed)list.Add(propList[i]);
            }
            list.Sort(CompareByAttack);
            return list;
        }

        /// <summary>
        /// Sorts by descending score, placing x after y when x scores lower. A null on either side
        /// compares equal.
        /// </summary>
        static int CompareByAttack(PropBaseModel x, PropBaseModel y)
        {
            if (x == null || y == null)
            {
                return 0;
            } else if (x.score < y.score)
            {
                return 1;
            } else if(x.score==y.score) {
                return 0;
            }else return -1;
        }

        /// <summary>
        /// Same pattern applied to color, with higher color values first.
        /// </summary>
        static int CompareByColor(PropBaseModel x, PropBaseModel y)
        {
            if (x == null || y == null)
            {
                return 0;
            } else if (x.color < y.color)
            {
                return 1;
            } else if(x.color==y.color) {
                return 0;
            }else return -1;
        }
    }
}
