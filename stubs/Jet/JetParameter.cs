// Stand-in for the Jet (Access) engine: a command parameter. Output parameters stay here and are
// filled by the engine ("SELECT @x=@@IDENTITY"); input parameters are passed on to SQLite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Jet
{
    public sealed class JetParameter : DbParameter
    {
        private DbType dbType = DbType.String;

        public override DbType DbType
        {
            get { return dbType; }
            set { dbType = value; }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        /// <summary>
        /// Setting Value leaves DbType unchanged here, so it stays String unless set.
        /// OleDbParameter infers its type from the value unless a type was set explicitly.
        /// </summary>
        public override object Value { get; set; }

        /// <summary>
        /// This puts DbType back to String. OleDbParameter.ResetDbType instead lets the type be
        /// inferred from Value again.
        /// </summary>
        public override void ResetDbType()
        {
            dbType = DbType.String;
        }
    }

    /// <summary>
    /// Names are found without regard to case or a leading "@", as Access does.
    /// </summary>
    public sealed class JetParameterCollection : DbParameterCollection
    {
        private readonly List<JetParameter> items = new List<JetParameter>();

        internal List<JetParameter> Items
        {
            get { return items; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)items).SyncRoot; }
        }

        /// <summary>
        /// A null, or a parameter already held by another collection, is accepted here.
        /// OleDbParameterCollection rejects both with an exception.
        /// </summary>
        public override int Add(object value)
        {
            items.Add((JetParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            items.Clear();
        }

        public override bool Contains(object value)
        {
            return items.Contains((JetParameter)value);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return items.IndexOf((JetParameter)value);
        }

        public override int IndexOf(string parameterName)
        {
            return items.FindIndex(p => string.Equals((p.ParameterName ?? string.Empty).TrimStart('@'), parameterName.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            items.Insert(index, (JetParameter)value);
        }

        public override void Remove(object value)
        {
            items.Remove((JetParameter)value);
        }

        public override void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            items.RemoveAt(CheckedIndexOf(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return items[CheckedIndexOf(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            items[index] = (JetParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            items[CheckedIndexOf(parameterName)] = (JetParameter)value;
        }

        private int CheckedIndexOf(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("No parameter named " + parameterName + ".");
            }
            return index;
        }
    }
}
