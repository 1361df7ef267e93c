using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TrackIt.Core.BOM;
using TrackIt.Core.BOM.Dashboard;
using TrackIt.Utility.Common;

namespace TrackIt.Core.Dashboard
{
    /// <summary>
    /// Builds the SQL of the Dashboard. Its SQL runs on SQLite, PostgreSQL and
    /// MariaDB alike; a database that needs other SQL gets a subclass, named by
    /// the QueryBuilder setting of the configuration.
    /// </summary>
    public class SQLQueryBuilder
    {
        /// <summary>The format of the dates in the SQL.</summary>
        public const String DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>The rows of a table that meet every condition given (null or empty ones are skipped).</summary>
        public virtual String BuildSelectQuery(String tableName, params String[] conditions)
        {
            return "SELECT * FROM " + tableName + BuildWhere(conditions);
        }

        /// <summary>
        /// The groups of a table and their measures, for the rows that meet the conditions
        /// (null or empty ones are skipped); a topCount above 0 keeps that many groups with
        /// the highest first measure.
        /// </summary>
        public virtual String BuildGroupQuery(String tableName, String groupByFields, MeasureCollection measures, int topCount, params String[] conditions)
        {
            bool grouped = ValueUtility.IsNotEmptyOrNullString(groupByFields);
            StringBuilder sql = new StringBuilder("SELECT ");
            if (grouped) sql.Append(groupByFields).Append(", ");
            sql.Append(String.Join(", ", measures.ConvertAll(measure => measure.Expression + " AS " + measure.Name)));
            sql.Append(" FROM ").Append(tableName).Append(BuildWhere(conditions));
            if (grouped) sql.Append(" GROUP BY ").Append(groupByFields);
            if (topCount > 0) sql.Append(" ORDER BY ").Append(measures[0].Name).Append(" DESC").Append(grouped ? ", " + groupByFields : "").Append(" LIMIT ").Append(topCount);
            else if (grouped) sql.Append(" ORDER BY ").Append(groupByFields);
            return sql.ToString();
        }

        /// <summary>The distinct values of a field, sorted.</summary>
        public virtual String BuildDistinctQuery(String tableName, String fieldName)
        {
            return "SELECT DISTINCT " + fieldName + " FROM " + tableName + " WHERE " + fieldName + " IS NOT NULL ORDER BY " + fieldName;
        }

        /// <summary>The statements that build the table of a view anew from its Source.</summary>
        public virtual String[] BuildRecalcStatements(DashboardViewDefinition view)
        {
            return new String[] { "DROP TABLE IF EXISTS " + view.Name, "CREATE TABLE " + view.Name + " AS " + view.Source };
        }

        /// <summary>The condition that a field is equal to a value.</summary>
        public virtual String BuildEqualCondition(String fieldName, Object value)
        {
            String literal = value is String ? "'" + ((String)value).Replace("'", "''") + "'" : Convert.ToString(value, CultureInfo.InvariantCulture);
            return fieldName + " = " + literal;
        }

        /// <summary>The condition that a field is one of the ids.</summary>
        public virtual String BuildInCondition(String fieldName, IdCollection ids)
        {
            return fieldName + " IN (" + String.Join(", ", ids) + ")";
        }

        /// <summary>The condition that a time dimension lies in a time slice around today.</summary>
        public virtual String BuildTimeCondition(String timeDimension, TimeSlice timeSlice)
        {
            DateTime start = DateTime.Today;
            DateTime end;
            switch (timeSlice)
            {
                case TimeSlice.Today:
                    end = start.AddDays(1);
                    break;
                case TimeSlice.ThisWeek:
                    start = start.AddDays(-(((int)start.DayOfWeek + 6) % 7));
                    end = start.AddDays(7);
                    break;
                case TimeSlice.ThisMonth:
                    start = new DateTime(start.Year, start.Month, 1);
                    end = start.AddMonths(1);
                    break;
                case TimeSlice.ThisQuarter:
                    start = new DateTime(start.Year, (start.Month - 1) / 3 * 3 + 1, 1);
                    end = start.AddMonths(3);
                    break;
                default:
                    start = new DateTime(start.Year, 1, 1);
                    end = start.AddYears(1);
                    break;
            }
            return timeDimension + " >= '" + start.ToString(DateFormat, CultureInfo.InvariantCulture) + "' AND "
                + timeDimension + " < '" + end.ToString(DateFormat, CultureInfo.InvariantCulture) + "'";
        }

        private static String BuildWhere(String[] conditions)
        {
            List<String> parts = new List<String>();
            foreach (String condition in conditions)
            {
                if (ValueUtility.IsNotEmptyOrNullString(condition)) parts.Add(condition);
            }
            return parts.Count == 0 ? "" : " WHERE " + String.Join(" AND ", parts);
        }
    }
}
