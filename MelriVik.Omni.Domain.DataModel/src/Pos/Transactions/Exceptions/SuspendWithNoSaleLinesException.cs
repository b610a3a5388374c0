/*
 * An exception with no members of its own, named for suspending with no sale lines.
 */
using System;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions
{
    public class SuspendWithNoSaleLinesException : Exception
    {
    }
}
