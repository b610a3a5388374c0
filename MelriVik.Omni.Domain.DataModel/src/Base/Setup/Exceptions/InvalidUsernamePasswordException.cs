/*
 * An exception with no members of its own, told apart only by its type.
 */
using System;

namespace MelriVik.Omni.Domain.DataModel.Base.Setup.Exceptions
{
    public class InvalidUsernamePasswordException : Exception
    {
    }
}
