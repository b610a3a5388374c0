/*
 * Builds and verifies a numeric check value. The client concatenates a type, an amount in cents
 * (or a code) and a random three-digit number, reduces it modulo one constant, appends the
 * terminal code and reduces modulo another. The server repeats these steps from the received
 * values and compares the results.
 */
using System;

namespace MelveDex.Plugin.Dalmero.iSMP.Switch
{
    internal class DataValidation
    {
        private const int InitMOD = 99153;
        private const int CheckMOD = 8813;
        private const int TerminalCode = 4444;

        #region Client Functions
        public static int CalculateCheckValue(string type, decimal amount, out int random)
        {
            // The upper bound is exclusive, so random is 100 to 998 and always has three digits.
            random = new Random().Next(100, 999);
            // Truncates to whole cents, e.g. 12.345 gives "1234".
            var strAmt = ((int)(amount * 100)).ToString();

            if (amount <= decimal.Zero)
                strAmt = "00";

            var start = long.Parse(string.Format("{0}{1}{2}", type, strAmt, random.ToString())) % InitMOD;
            // start is below 99153, so appending four digits stays within int range.
            return int.Parse(string.Format("{0}{1}", start, TerminalCode)) % CheckMOD;
        }

        public static int CalculateCheckValue(string type, string code, out int random)
        {
            random = new Random().Next(100, 999);
            var start = long.Parse(string.Format("{0}{1}{2}", type, code, random.ToString())) % InitMOD;
            return int.Parse(string.Format("{0}{1}", start, TerminalCode)) % CheckMOD;
        }
        #endregion

        #region Server Functions
        public static bool IsCheckValueValid(string type, int amount, int random, int checkValue)
        {
            // A whole amount of 12 gives "1200".
            var strAmt = (amount * 100).ToString();

            if (amount <= 0)
                strAmt = "00";

            var start = long.Parse(string.Format("{0}{1}{2}", type, strAmt, random.ToString())) % InitMOD;
            var calcCheck = int.Parse(string.Format("{0}{1}", start, TerminalCode)) % CheckMOD;
            return calcCheck.Equals(checkValue);
        }
        #endregion
    }
}
