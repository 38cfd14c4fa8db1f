/*
 * Keeps a shared registry of live abilities, grouped by the Transform that owns them. Ability
 * models arrive through the OnAbilityTrigger notification or a direct TriggerAbility call. The
 * ability type picks a prefab from templateList, which is instantiated, given the model, released,
 * timed and filed under its owner's AbilityOwnerModel. Queries, pause/play and clearing find that
 * owner record by a linear search of ownerList. A record is dropped when its last ability is
 * cleared or when the whole owner is cleared. Awake must run before any of this, since it builds
 * ownerList and subscribes the handlers.
 */
using System;
using System.Collections.Generic;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;
using ZStart.Core;
using UnityEngine;
using ZStart.Core.Model;
using ZStart.Core.Util;
using SelneRo.Fight.Manager;

using SelneRo.Fight.Ability;

namespace SelneRo.Fight.Controller
{
    /// <summary>
    /// 技能管理器 -- 技能制作器
    /// </summary>
    public class AbilityController : ZBehaviourBase
    {
        #region interface
        /// <summary>
        /// Set in Awake, so if several controllers exist, Instance returns whichever woke last.
        /// </summary>
        private static AbilityController _instance = null;
        /// <summary>
        /// 快捷方式
        /// </summary>
        public static AbilityController Instance
        {
            get { return _instance; }
        }
        #endregion

        #region field
        /// <summary>
        /// 技能列表
        /// </summary>
        public List<SelneRo.Fight.Model.AbilityTemplateInfo> templateList;
        /// <summary>
        /// 所有使用技能产生技能的实体管理列表
        /// </summary>
        public List<SelneRo.Fight.Model.AbilityOwnerModel> ownerList;
        #endregion

        #region init
        private void Awake()
        {
            // Any call that arrives before Awake meets a null ownerList. templateList is not
            // created here; it comes from serialized Inspector data.
            _instance = this;
            ownerList = new List<AbilityOwnerModel>();

            //技能
            ActionNotifyManager<object>.AddListener(SelneRo.Fight.Enum.ActionNoticeType.OnAbilityTrigger, gameObject, Action_AbilityTrigger);
            // 销毁技能
            ActionNotifyManager<object>.AddListener(SelneRo.Fight.Enum.ActionNoticeType.OnAbilityDestroy, gameObject, Action_AbilityDestroy);
        }

        /// <summary>
        /// 技能创建
        /// </summary>
        /// <param name="data"></param>
        private void Action_AbilityTrigger(object data)
        {
            if (data == null)
                return;
            // The as cast gives null for any payload that is not an AbilityModel, and
            // TriggerAbility rejects that on its first check.
            SelneRo.Fight.Model.AbilityModel information = data as SelneRo.Fight.Model.AbilityModel;
            TriggerAbility(information);
        }

        /// <summary>
        /// 销毁技能
        /// </summary>
        /// <param name="data"></param>
        private void Action_AbilityDestroy(object data)
        {
            if (data == null)
                return;
            // ClearAbility reads ability.information straight away, so this payload is expected to
            // be a GameBaseAbility.
            GameBaseAbility information = data as GameBaseAbility;
            ClearAbility(information);
        }
        #endregion

        #region skill
        /// <summary>
        /// 更新技能
        /// </summary>
        public void UpdateAbility(SkillAttributeModel model)
        {
            if (model == null)
                return;
        }

        #endregion

        #region ability
        /// <summary>
        /// 触发技能
        /// </summary>
        /// <param name="model"></param>
        public GameBaseAbility TriggerAbility(SelneRo.Fight.Model.AbilityModel model)
        {
            // Returns null, with nothing registered, for a missing model, a missing effect block
            // or type None.
            if (model == null || model.effectInfo == null || model.effectInfo.abilityType == AbilityType.None)
                return null;

            //查找所属对象所管理的技能集合
            SelneRo.Fight.Model.AbilityOwnerModel ownerInfo = GetOwnerInfo(model.abilityOwner);
            // The owner record is created before the prefab lookup, so a type with no template
            // still leaves an empty record for this owner in ownerList.
            if (ownerInfo == null)
            {
                ownerInfo = new SelneRo.Fight.Model.AbilityOwnerModel();
                ownerInfo.owner = model.abilityOwner;
                ownerList.Add(ownerInfo);
            }

            //技能类型
            AbilityType type = model.effectInfo.abilityType;
            string skillName = type.ToString() + "Ability";

            // 获得指定技能预设
            Transform prefab = GetPrefabByType( model.effectInfo.abilityType);
            if (prefab == null)
            {
                ZLog.Warning("Can not find the ability of type = " + model.effectInfo.abilityType + "!!!" );
                return null;
            }

            // The owner Transform is passed as the second argument of the instantiation helper.
            // The name then gets "-" plus the model ID, so a clone named "X" with ID 7 becomes
            // "X-7", which tells apart instances of one prefab.
            Transform skillObj = GameObjectUtil.InstantiateObject<Transform>( prefab, model.abilityOwner);
            skillObj.name = skillObj.name + "-" + model.ID;
            GameBaseAbility ability = skillObj.GetComponent<GameBaseAbility>();

            // If the prefab has no GameBaseAbility, the instance is neither set up nor registered,
            // and null is returned. Order matters: UpdateInformation hands over the model before
            // Release runs, StartTime follows, and only then is the ability filed under its owner,
            // so lookups find a started ability.
            if (ability != null)
            {
                // 刷新信息
                ability.UpdateInformation(model);

                //启动技能 
                ability.Release();
                //设置运行时间
                ability.StartTime();
                // 添加到管理器中
                ownerInfo.AddAbility(ability);
            }

            return ability;
        }

        /// <summary>
        /// 根据技能类型 获取技能模型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private Transform GetPrefabByType(AbilityType type) {
            // Linear scan. With duplicate entries for one type, the first one wins, and null comes
            // back when no template matches.
            for (int i = 0; i < templateList.Count; i++) {
                if (templateList[i].type == type) {
                    return templateList[i].prefab;
                }
            }
            return null;
        }


        /// <summary>
        /// 指定技能是否在处于冷却
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public bool IsCoolDowning(Transform owner, string uid)
        {
            // An owner with no record has no abilities, so it is reported as not cooling down.
            SelneRo.Fight.Model.AbilityOwnerModel ownerInfo = GetOwnerInfo(owner);
            if (ownerInfo == null)
                return false;

            return ownerInfo.IsCoolDowning(uid);
        }

        /// <summary>
        /// 获取指定类型的技能
        /// </summary>
        /// <returns></returns>
        public GameBaseAbility[] GetAliveAbilities(Transform owner, AbilityType type)
        {
            SelneRo.Fight.Model.AbilityOwnerModel ownerInfo = GetOwnerInfo(owner);
            if (ownerInfo != null)
            {
                // 获得技能
                return ownerInfo.GetAliveAbilities(type);
            }
            // An unknown owner yields null rather than an empty array, so callers must check for
            // null.
            return null;
        }
        /// <summary>
        /// 获取指定类型在技能
        /// </summary>
        /// <returns></returns>
        public GameBaseAbility GetAliveAbility(Transform owner, AbilityType type)
        {
            SelneRo.Fight.Model.AbilityOwnerModel ownerInfo = GetOwnerInfo(owner);
            if (ownerInfo != null)
            {
                // 获得指定类型技能
                return ownerInfo.GetAliveAbility(type);
            }
            return null;
        }

        /// <summary>
        /// 获取指定类型在技能
        /// </summary>
        /// <returns></returns>
        public GameBaseAbility GetAliveAbility(Transform owner, string uid)
        {
            SelneRo.Fight.Model.AbilityOwnerModel ownerInfo = GetOwnerInfo(owner);
            if (ownerInfo != null)
            {
                // 获得指定类型技能
                return ownerInfo.GetAliveAbility(uid);
            }
            return null;
        }

        /// <summary>
        /// 获取指定类型的技能信息
        /// </summary>
        /// <returns></returns>
        public SelneRo.Fight.Model.AbilityModel GetAliveAbilityInformation(Transform owner, AbilityType type)
        {
            SelneRo.Fight.Model.AbilityOwnerModel ownerInfo = GetOwnerInfo(owner);
            if (ownerInfo == null)
                return null;

            // Reads the model from the owner's live ability of that type. The result is null when
            // either the owner or such an ability is absent.
            GameBaseAbility ability = ownerInfo.GetAliveAbility(type);
            if (ability != null)
                return ability.information;
            return null;
        }

        /// <summary>
        /// 清除技能
        /// </summary>
        /// <param name="owner"></param>
        public void ClearAllAbility(Transform owner)
        {
            // Clears every ability of the owner, then removes its record. The break right after
            // RemoveAt means the shifted indices are never visited.
            for (int i = 0; i < ownerList.Count; i++)
            {
                if (ownerList[i].owner == owner)
                {
                    // 所有技能
                    ownerList[i].ClearAll();
                    // 将自己移出去
                    ownerList.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// 暂停
        /// </summary>
        /// <param name="owner"></param>
        public void Pause(Transform owner)
        {
            for (int i = 0; i < ownerList.Count; i++)
            {
                if (ownerList[i].owner == owner)
                {
                    // 暂停所有技能
                    ownerList[i].Pause();
                    break;
                }
            }
        }
        /// <summary>
        /// 暂停
        /// </summary>
        public void Pause()
        {
            // Pauses the abilities of every owner in the list, unlike the overload above, which
            // stops at the first match.
            for (int i = 0; i < ownerList.Count; i++)
            {
                // 暂停所有技能
                ownerList[i].Pause();
            }
        }

        public void Play(Transform owner)
        {
            for (int i = 0; i < ownerList.Count; i++)
            {
                if (ownerList[i].owner == owner)
                {
                    // 播放所有技能
                    ownerList[i].Play();
                    break;
                }
            }
        }
        public void Play()
        {
            for (int i = 0; i < ownerList.Count; i++)
            {
                // 播放所有技能
                ownerList[i].Play();
            }
        }

        /// <summary>
        /// 获取管理的技能管理模型
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        private AbilityOwnerModel GetOwnerInfo(Transform owner)
        {
            // Matches by Transform equality. Each owner holds at most one record, because
            // TriggerAbility adds one only when this lookup fails.
            for (int i = 0; i < ownerList.Count; i++)
            {
                if (ownerList[i].owner == owner)
                    return ownerList[i];
            }
            return null;
        }

        /// <summary>
        /// 清除技能
        /// </summary>
        /// <param name="ability"></param>
        public void ClearAbility(SelneRo.Fight.Ability.GameBaseAbility ability)
        {
            // The owner comes from the ability's own model, so it must be the same Transform the
            // model carried when the ability was triggered.
            SelneRo.Fight.Model.AbilityOwnerModel ownerInfo = GetOwnerInfo(ability.information.abilityOwner);
            if (ownerInfo == null)
                return;
            ownerInfo.ClearAbility(ability);
            // An owner left with no abilities is dropped, and the next TriggerAbility for that
            // owner recreates the record.
            if(ownerInfo.abilityCount < 1)
            {
                ownerList.Remove(ownerInfo);
            }
        }
        #endregion

    }
}
