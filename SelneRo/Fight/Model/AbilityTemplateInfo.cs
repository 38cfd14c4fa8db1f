/*
 * Serializable pair that links an AbilityType value to a prefab Transform.
 */
using UnityEngine;
using System;
using SelneRo.Fight.Enum;

namespace SelneRo.Fight.Model
{
    /// <summary>
    /// 生成物体模板
    /// </summary>
    [Serializable]
    public struct AbilityTemplateInfo
    {
        public AbilityType type;
        public Transform prefab;
    }
}
