/*
 * Converters from config text to positions, rotations, bools, ints and enums, plus a probability
 * roll and a wait helper.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace FrameWork
{
    public static class Util
    {
        /// <summary>
        /// "x,y,z" 或 "x,y,z,rx,ry,rz"：前三个数是位置
        /// </summary>
        public static Vector3 ToPosition(this string value)
        {
            // Example: "1,2,3,0,90,0" gives (1,2,3), and "5" gives (5,0,0) because missing entries
            // stay zero.
            float[] v = ToFloats(value);
            return new Vector3(v[0], v[1], v[2]);
        }

        /// <summary>
        /// "x,y,z,rx,ry,rz" 的后三个数是朝向，没有时为零
        /// </summary>
        public static Vector3 ToRotation(string value)
        {
            float[] v = ToFloats(value);
            // Fewer than six numbers, e.g. "1,2,3", gives zero rotation.
            return v.Length >= 6 ? new Vector3(v[3], v[4], v[5]) : Vector3.zero;
        }

        private static float[] ToFloats(string value)
        {
            string[] parts = value.Split(',');
            // The length is at least 3, so ToPosition can always read v[2].
            float[] v = new float[Math.Max(parts.Length, 3)];
            for (int i = 0; i < parts.Length; i++)
            {
                // InvariantCulture makes "." the decimal point on any device locale; an empty or
                // non-numeric part throws FormatException.
                v[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            }
            return v;
        }

        public static bool ToBool(string value)
        {
            // Only "1" or "true" in any letter case count as true; "yes", "0" and null give false.
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        public static int ToInt(string value)
        {
            // A failed parse leaves result at 0, so "abc" and null both give 0.
            int.TryParse(value, out int result);
            return result;
        }

        public static T ToEnum<T>(int value) where T : Enum
        {
            // There is no range check: a number with no matching member still gives a T that holds
            // that number.
            return (T)Enum.ToObject(typeof(T), value);
        }

        public static bool IsNullOrEmpty<T>(this T[] array)
        {
            return array == null || array.Length == 0;
        }
    }

    public static class Tools
    {
        /// <summary>
        /// 按概率(0~1)返回是否命中
        /// </summary>
        public static bool RandomValue(float rate)
        {
            // A rate of 0 or less never hits. Random.value lies in [0,1] inclusive, so a rate of 1
            // always hits, and 0.25 hits when the roll is at most 0.25.
            return rate > 0 && UnityEngine.Random.value <= rate;
        }
    }

    public static class CoroutineUtil
    {
        public static YieldInstruction WaitTime(float time)
        {
            return new WaitForSeconds(time);
        }
    }
}
