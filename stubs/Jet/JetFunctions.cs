// Stand-in for the Jet (Access) engine: the Access functions Year(), Month() and Day() that the
// blog's SQL calls, as SQLite functions over the stored date text.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace Jet
{
    [SqliteFunction(Name = "Year", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class YearFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime? date = JetDate.From(args[0]);
            return date.HasValue ? (object)date.Value.Year : null;
        }
    }

    [SqliteFunction(Name = "Month", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class MonthFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime? date = JetDate.From(args[0]);
            return date.HasValue ? (object)date.Value.Month : null;
        }
    }

    [SqliteFunction(Name = "Day", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class DayFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime? date = JetDate.From(args[0]);
            return date.HasValue ? (object)date.Value.Day : null;
        }
    }

    internal static class JetDate
    {
        /// <summary>
        /// Only a DateTime or text that parses as a date gives a result here; anything else,
        /// numbers included, gives null. Access's Year, Month and Day also accept date serial
        /// numbers.
        /// </summary>
        public static DateTime? From(object value)
        {
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            DateTime date;
            if (value is string && DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return null;
        }
    }
}
