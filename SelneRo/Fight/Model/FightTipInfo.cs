/*
 * Serializable tip: message text with its TextFontType and an integer sign.
 */
using System;
using SelneRo.Fight.Enum;

namespace SelneRo.Fight.Model
{
	[Serializable]
	public struct FightTipInfo
	{
		public TextFontType type;
		public string message;
		public int sign;
	}
}
