// Stand-in for the Jet (Access) engine: a transaction on a JetConnection.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Jet
{
    public sealed class JetTransaction : DbTransaction
    {
        private readonly JetConnection connection;
        private readonly SqliteTransaction inner;

        internal JetTransaction(JetConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        internal SqliteTransaction Inner
        {
            get { return inner; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return inner.IsolationLevel; }
        }

        public override void Commit()
        {
            inner.Commit();
        }

        public override void Rollback()
        {
            inner.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
