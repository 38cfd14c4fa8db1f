/*
 * Derives a magic balance value from intellect, capped at 99.
 */
using UnityEngine;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Model;
using ZStart.Core.Enum;

namespace SelneRo.IO.Util{
	public static class GrowUpUtil
	{
		public static void CalculateAgeAttribute (ref AttributeModel basic, RaceInfo race, int nowAge)
		{
		}
		
		public static void CalculateGradeAttribute (ref AttributeModel basic,RaceInfo race, int age,uint grade){
		}
		
		public static int MagicBalance(int intellect){
			// Integer division truncates toward zero: intellect 50 gives 40 and intellect 7 gives
			// 30. The cap of 99 is reached at intellect 286.
			int val = (intellect-10)/4 + 30;
			if(val > 99)
			{
				val = 99;
			}
			return val;
		}
	}

}
