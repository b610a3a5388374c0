/*
 * An attribute that carries nullability flags as a byte array. The single-byte constructor wraps
 * its value in a one-element array, and the array constructor stores the given array itself.
 */
namespace System.Runtime.CompilerServices;

using System;

[AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Event |
    AttributeTargets.Field |
    AttributeTargets.GenericParameter |
    AttributeTargets.Parameter |
    AttributeTargets.Property |
    AttributeTargets.ReturnValue,
    AllowMultiple = false,
    Inherited = false)]
sealed class NullableAttribute : Attribute
{
    public readonly byte[] NullableFlags;

    public NullableAttribute(byte value)
    {
        NullableFlags = new byte[] { value };
    }

    public NullableAttribute(byte[] value)
    {
        NullableFlags = value;
    }
}
