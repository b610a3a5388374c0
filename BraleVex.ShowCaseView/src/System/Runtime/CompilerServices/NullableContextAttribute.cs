/*
 * An attribute holding one nullability flag byte, usable once per class, delegate, interface,
 * method or struct, and not inherited.
 */
namespace System.Runtime.CompilerServices;

using System;

[AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Delegate |
    AttributeTargets.Interface |
    AttributeTargets.Method |
    AttributeTargets.Struct,
    AllowMultiple = false,
    Inherited = false)]
sealed class NullableContextAttribute : Attribute
{
    public readonly byte Flag;

    public NullableContextAttribute(byte value)
    {
        Flag = value;
    }
}
