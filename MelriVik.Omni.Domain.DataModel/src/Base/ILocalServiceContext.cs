using System;

namespace MelriVik.Omni.Domain.DataModel.Base
{
    /// <summary>
    /// A unit of work on the local database that callers may pass through the services.
    /// </summary>
    public interface ILocalServiceContext : IDisposable
    {
    }
}
