// Unity エンジン (UnityEngine.Mathf) のスタンドインです。
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float Max(float a, float b) => Math.Max(a, b);
    }
}
