using System;
using System.Globalization;
using UnityEngine;

namespace CoreScripts.BaseScripts
{
    public static class Extensions
    {
        private static readonly string[] Postfixes = { "", "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

        /// <summary>
        /// 1500 gives "1.5K", then M, B, T and on, with at most two decimals. Below 1000 the value is
        /// shown whole, or with up to two decimals when withFraction is true (rates, loads, prices).
        /// </summary>
        public static string ToPostfixNotation(this double value, bool withFraction = false)
        {
            int index = 0;
            while (Math.Abs(value) >= 1000 && index < Postfixes.Length - 1)
            {
                value /= 1000;
                index++;
            }

            if (index == 0 && !withFraction)
            {
                return Math.Truncate(value).ToString("0", CultureInfo.InvariantCulture);
            }

            return (Math.Truncate(value * 100) / 100).ToString("0.##", CultureInfo.InvariantCulture) + Postfixes[index];
        }

        public static Vector3 SetZ(this Vector3 vector, float z)
        {
            vector.z = z;
            return vector;
        }

        public static Color SetAlpha(this Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
