/*
 * Serializable record of one fight prop use, pairing an AbilityTriggerType with a Vector3 attack
 * position.
 */
using ZStart.Core.Enum;
using System;
using UnityEngine;

namespace SelneRo.Fight.Model
{
	/// <summary>
	/// 战斗道具信息
	/// </summary>
	[Serializable]
	public struct FightPropInfo
	{
		public AbilityTriggerType type;
		public string actor;
		public string prop;
		public int skill;
		public Vector3 attackPos;
	}
}
