/*
 * Stateless static helpers for clamping through ref, rounding, tolerant float comparison, angle
 * conversion, 16.16 fixed point and byte-packed horizontal directions.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    // Math helpers: clamping in place, radians, 16.16 fixed point, horizontal vectors
    public class UEMathUtil
    {
        public const float FLOAT_EPSILON = 1e-5f;

        public static void Clamp<T>(ref T v, T min, T max) where T : IComparable<T>
        {
            // Assumes min is not above max; otherwise a value below min becomes min without
            // checking max.
            if (v.CompareTo(min) < 0)
                v = min;
            else if (v.CompareTo(max) > 0)
                v = max;
        }

        public static void ClampFloor<T>(ref T v, T min) where T : IComparable<T>
        {
            if (v.CompareTo(min) < 0)
                v = min;
        }

        public static void ClampRoof<T>(ref T v, T max) where T : IComparable<T>
        {
            if (v.CompareTo(max) > 0)
                v = max;
        }

        public static int Ceil(float v)
        {
            return (int)Math.Ceiling(v);
        }

        public static int RoundToInt(float v)
        {
            // Halves round away from zero: 2.5 gives 3 and -2.5 gives -3, where the default
            // banker's rounding gives 2 and -2.
            return (int)Math.Round(v, MidpointRounding.AwayFromZero);
        }

        public static bool FloatEqual(float a, float b)
        {
            // The tolerance is absolute, so any two values both smaller than 0.00001 compare
            // equal.
            return Math.Abs(a - b) < FLOAT_EPSILON;
        }

        // an int that holds a float's bits
        public static float ConvertToFloat(int v)
        {
            // Reinterprets the IEEE 754 bits rather than converting the number: 0x3F800000 gives
            // 1.0, while the int 1 gives a tiny denormal.
            return BitConverter.Int32BitsToSingle(v);
        }

        public static float DegreeToRadian(float degree)
        {
            return degree * Mathf.PI / 180.0f;
        }

        public static float RadianToDegree(float radian)
        {
            return radian * 180.0f / Mathf.PI;
        }

        public static int FloatToFix16(float v)
        {
            // Scales by 65536 and truncates toward zero: 1.5 gives 98304; values beyond about
            // ±32768 do not fit in an int.
            return (int)(v * 65536.0f);
        }

        public static float Fix16ToFloat(int v)
        {
            // Reverses FloatToFix16 up to its truncation: 98304 gives 1.5.
            return v / 65536.0f;
        }

        // a horizontal direction packed into a byte: 256 steps around the y axis, 0 along +x
        public static Vector3 DecompressDirH(byte dir)
        {
            // Each step is 360/256 = 1.40625 degrees, so 64 points along +z and 128 along -x.
            float rad = dir * Mathf.PI * 2.0f / 256.0f;
            return new Vector3(Mathf.Cos(rad), 0.0f, Mathf.Sin(rad));
        }

        // the byte DecompressDirH reads for a direction, its height left out
        public static byte CompressDirH(Vector3 dir)
        {
            float rad = (float)System.Math.Atan2(dir.z, dir.x);
            // Atan2 returns -π to π; the 0xFF mask wraps negatives, so -π/2 rounds to -64 and
            // becomes 192, matching DecompressDirH. A zero vector gives 0.
            return (byte)(Mathf.RoundToInt(rad * 256.0f / (Mathf.PI * 2.0f)) & 0xFF);
        }

        public static float Magnitude(Vector3 v)
        {
            return Mathf.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        }

        public static float MagnitudeH(Vector3 v)
        {
            return Mathf.Sqrt(SqrMagnitudeH(v));
        }

        public static float SqrMagnitudeH(Vector3 v)
        {
            return v.x * v.x + v.z * v.z;
        }

        // normalizes in place; returns the length it had
        public static float Normalize(ref Vector3 v)
        {
            float len = Magnitude(v);
            // Lengths up to 0.00001 give a zero vector instead of dividing by a near-zero length;
            // the original length is returned either way.
            if (len > FLOAT_EPSILON)
                v = v / len;
            else
                v = Vector3.zero;
            return len;
        }
    }
}
