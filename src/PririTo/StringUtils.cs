using System.Text;

namespace PririTo
{
    public static class StringUtils
    {
        static readonly string[] UNITS = { "", "K", "M", "B", "T" };

        /// <summary>
        /// From a thousand on, a unit with at most two decimals, cut: 999, 1.23K, 45.67M.
        /// </summary>
        public static string GetNumStr(this long n)
        {
            double v = n;
            int unit = 0;
            while (System.Math.Abs(v) >= 1000 && unit < UNITS.Length - 1)
            {
                v /= 1000;
                unit++;
            }
            if (unit == 0)
                return n.ToString();
            return (System.Math.Floor(v * 100) / 100).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + UNITS[unit];
        }

        public static string GetNumStr(this float n)
        {
            return GetNumStr((long)n);
        }

        /// <summary>
        /// The digits in a label, such as 10 in "X10"; 0 when there are none.
        /// </summary>
        public static int GetIntNumber(this string s)
        {
            var digits = new StringBuilder();
            foreach (char c in s)
            {
                if (char.IsDigit(c))
                    digits.Append(c);
            }
            return digits.Length == 0 ? 0 : int.Parse(digits.ToString());
        }
    }
}
