/*
 * Strips ordinary spaces from a string and rebuilds it character by character. Printable ASCII is
 * kept as is, and other characters pass through Convert, which returns them unchanged.
 */
using System;

namespace SelneRo.IO.Util {
    public static class ChineseUtil{

        /// <summary>
        /// A null argument throws at Replace; for example, "a b中" becomes "ab中".
        /// </summary>
        public static string ConvertUpper(string chinese) {
            chinese = chinese.Replace(" ", "");
            string pyvalue = "";
            foreach (char val in chinese) {
                if (val >= 33 && val <= 126) {
                    pyvalue += val.ToString();
                } else {
                    pyvalue += Convert(val.ToString());
                }
            }
            return pyvalue;
        }
        
        private static string Convert(string chinese) {
            return chinese;
        }
        private static bool In(int lowPoint, int highPoint, int val) {
            return val <= highPoint && val >= lowPoint;
        }
        
    }
}
