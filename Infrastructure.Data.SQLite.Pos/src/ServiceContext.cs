/*
 * Owns one Connection for its whole lifetime. The constructor creates it, it is exposed only
 * inside this assembly, and it is disposed together with the context.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base;

namespace Infrastructure.Data.SQLite.Pos
{
    public class ServiceContext : ILocalServiceContext
    {
        private readonly Connection connection;

        public ServiceContext()
        {
            this.connection = new Connection();
        }

        public void Dispose()
        {
            this.connection.Dispose();
        }
       
        internal Connection Connection
        {
            get
            {
                return this.connection;
            }
        }      
    }
}
