/*
 * An empty internal sealed attribute with no members and no usage restrictions of its own.
 */
using System;

namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : Attribute
{
}
