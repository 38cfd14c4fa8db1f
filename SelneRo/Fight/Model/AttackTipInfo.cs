/*
 * Groups one attack tip's values; without Serializable, Unity will not serialize it as a field.
 */
using UnityEngine;
using ZStart.Core.Model;
using SelneRo.Fight.Enum;

namespace SelneRo.Fight.Model
{
	public struct AttackTipInfo
	{
		public string uid;
		public PropAttributeModel aim;
		public SkillAttributeModel skill;
		public Sprite sprite;
		public int offset;
		public AttackStateEnum state;
		public bool isDead;
		public int[] items;
	}
}
