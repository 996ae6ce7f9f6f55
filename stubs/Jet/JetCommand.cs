// Stand-in for the Jet (Access) engine: a command. It runs a saved query when its text is a
// query's name (Access keeps them in the .mdb; here in table jet_SavedQueries(name, sql)),
// rewrites Access SQL (JetSql), binds "?" markers by position and "@name" markers by name,
// and gives integers back as Int32 as Jet does.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Jet
{
    public sealed class JetCommand : DbCommand
    {
        private static readonly Regex QueryName = new Regex(@"^\s*\w+\s*;?\s*$");
        private readonly JetParameterCollection parameters = new JetParameterCollection();
        private JetConnection connection;
        private JetTransaction transaction;
        private string identityParameter;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        /// <summary>
        /// This property starts as UpdateRowSource.None here, while OleDbCommand defaults to Both.
        /// </summary>
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (JetConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (JetTransaction)value; }
        }

        /// <summary>
        /// Does nothing in this stub, whereas OleDbCommand.Cancel asks the provider to stop the
        /// running command.
        /// </summary>
        public override void Cancel()
        {
        }

        /// <summary>
        /// Does nothing in this stub, whereas OleDbCommand.Prepare has the provider prepare the
        /// command before it runs.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new JetParameter();
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                int result = command.ExecuteNonQuery();
                SetIdentityParameter();
                return result;
            }
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                object result = command.ExecuteScalar();
                SetIdentityParameter();
                return JetDataReader.ToJetValue(result);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new JetDataReader(CreateSqliteCommand().ExecuteReader(behavior));
        }

        private SqliteCommand CreateSqliteCommand()
        {
            SqliteCommand command = connection.Inner.CreateCommand();
            if (transaction != null)
            {
                command.Transaction = transaction.Inner;
            }
            command.CommandTimeout = CommandTimeout;
            string text = CommandText;
            if (CommandType == CommandType.StoredProcedure || QueryName.IsMatch(text))
            {
                command.CommandText = "SELECT sql FROM jet_SavedQueries WHERE name = @name COLLATE NOCASE";
                command.Parameters.Add(new SqliteParameter("@name", text.Trim().TrimEnd(';')));
                text = (command.ExecuteScalar() as string) ?? text;
                command.Parameters.Clear();
            }
            command.CommandText = JetSql.Translate(text, out identityParameter);
            foreach (JetParameter parameter in parameters.Items)
            {
                if (parameter.Direction != ParameterDirection.Input)
                {
                    continue;
                }
                SqliteParameter sqliteParameter = new SqliteParameter(parameter.ParameterName);
                object value = parameter.Value;
                if (value is bool)
                {
                    // Jet stores a Yes/No value whatever type it is sent as.
                    sqliteParameter.DbType = DbType.Boolean;
                }
                else if (value is DateTime)
                {
                    // Jet keeps times to the second.
                    DateTime time = (DateTime)value;
                    sqliteParameter.DbType = DbType.DateTime;
                    value = time.AddTicks(-(time.Ticks % TimeSpan.TicksPerSecond));
                }
                else
                {
                    sqliteParameter.DbType = parameter.DbType;
                }
                sqliteParameter.Value = value ?? DBNull.Value;
                command.Parameters.Add(sqliteParameter);
            }
            return command;
        }

        private void SetIdentityParameter()
        {
            if (identityParameter == null)
            {
                return;
            }
            using (SqliteCommand command = connection.Inner.CreateCommand())
            {
                command.Transaction = transaction == null ? null : transaction.Inner;
                command.CommandText = "SELECT last_insert_rowid()";
                parameters[identityParameter].Value = JetDataReader.ToJetValue(command.ExecuteScalar());
            }
        }
    }
}
