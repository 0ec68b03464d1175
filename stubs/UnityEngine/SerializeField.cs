// Unity エンジン (UnityEngine.SerializeField) のスタンドインです。Instantiate が写すフィールドの印です。
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
