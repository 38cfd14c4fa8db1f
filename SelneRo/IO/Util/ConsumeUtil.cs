/*
 * Computes gem counts from time and resource amounts, per-type shortfalls and per-minute
 * production.
 */
using UnityEngine;
using SelneRo.IO.Model;
using ZStart.Core.Model;
using ZStart.Core.Enum;
namespace SelneRo.IO.Util{
	
	public static class ConsumeUtil{
		
		/// <summary>
		/// Truncates toward zero, so a shortfall under one, such as need 10 against now 9.5, yields
		/// 0.
		/// </summary>
		private static int GetDiffer(float now,float need){
			float def =  need - now;
			if(def > 0)
				return (int)def;
			return 0;
		}
		
		
		
		public static int ExchangeGem(int seconds,AttributeModel diff){
			if(diff == null)
				return 0;
			return 0;
		}

		public static int ExchangeGem(int seconds,int coin,int wood,int stone,int metal,int ap){
			int count = Mathf.FloorToInt(seconds / 60f);
			// Adds whole minutes to weighted resources and floors the sum; for example, 150 s,
			// 1000 coin and 200 wood give 2 + 5 + 1 = 8.
			int cnt = Mathf.FloorToInt((count * 1) + (coin * 0.005f) + (wood * 0.005f) + (stone * 0.01f) + (metal * 0.015f) + (ap * 5));
			
			if(cnt < 1)
				cnt = 1;
					
			return cnt;
			
		}

		public static AttributeModel CheckResourceEnough(AttributeModel source,AttributeModel rely){
			AttributeModel no = new AttributeModel();
			for (int i = 0; i < rely.collection.Count; i++) {
				AttributeInfo info = rely.collection[i];
				// Compares the source basic value against the required current value; an empty
				// result means every requirement is met.
				int cnt = GetDiffer(source.GetBasic(info.type),info.current);
				if(cnt > 0)
					no.AddInfo(info.type,cnt);
			}
			return no;
		}

		public static int GetBuildingProduce(int seconds,int num){
			// Integer division runs first and drops partial minutes, so 119 s at 5 gives 5.
			return seconds / 60 * num;
		}

	}
	
}
