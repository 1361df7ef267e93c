using System;
using System.Collections.Generic;

namespace TrackIt.Core.BOM
{
    /// <summary>A collection of record ids.</summary>
    [Serializable()]
    public class IdCollection : List<int>
    {
    }
}

namespace TrackIt.Core.BOM.Common
{
    /// <summary>A saved chart view of a technician: the rows of a table that meet its query.</summary>
    [Serializable()]
    public class GridView
    {
        private int _id;
        private int _technicianId;
        private String _name;
        private String _tableName;
        private String _timeDimension;
        private String _query;

        public int Id { get { return _id; } set { _id = value; } }
        public int TechnicianId { get { return _technicianId; } set { _technicianId = value; } }
        public String Name { get { return _name; } set { _name = value; } }
        public String TableName { get { return _tableName; } set { _tableName = value; } }
        public String TimeDimension { get { return _timeDimension; } set { _timeDimension = value; } }
        /// <summary>The SQL condition that the rows meet, may be empty.</summary>
        public String Query { get { return _query; } set { _query = value; } }
    }

    /// <summary>A collection of GridView objects.</summary>
    [Serializable()]
    public class GridViewCollection : List<GridView>
    {
    }
}

namespace TrackIt.Core.BOM.Dashboard
{
    /// <summary>The calendar periods around today that a dashboard can show.</summary>
    public enum TimeSlice
    {
        Today,
        ThisWeek,
        ThisMonth,
        ThisQuarter,
        ThisYear
    }

    /// <summary>A field that the rows of a view are grouped by.</summary>
    [Serializable()]
    public class BaseDimension
    {
        private String _fieldName;

        public String FieldName { get { return _fieldName; } set { _fieldName = value; } }
    }

    /// <summary>A dimension of a dashboard view, with the values of its field.</summary>
    [Serializable()]
    public class Dimension : BaseDimension
    {
        private int _id;
        private String _tableName;
        private List<String> _values = new List<String>();

        public int Id { get { return _id; } set { _id = value; } }
        public String TableName { get { return _tableName; } set { _tableName = value; } }
        public List<String> Values { get { return _values; } set { _values = value; } }
    }

    /// <summary>A measure of a dashboard view: an SQL aggregate such as COUNT(*).</summary>
    [Serializable()]
    public class Measure
    {
        private String _name;
        private String _expression;

        public String Name { get { return _name; } set { _name = value; } }
        public String Expression { get { return _expression; } set { _expression = value; } }
    }

    /// <summary>A collection of Measure objects.</summary>
    [Serializable()]
    public class MeasureCollection : List<Measure>
    {
    }

    /// <summary>
    /// A dashboard view: the table of the data mart that charts are drawn from,
    /// the SQL query it is built from, its dimensions and its measures.
    /// </summary>
    [Serializable()]
    public class DashboardViewDefinition
    {
        private String _name;
        private String _timeDimension;
        private String _primaryKey;
        private String _source;
        private List<Dimension> _dimensions = new List<Dimension>();
        private MeasureCollection _measures = new MeasureCollection();

        public String Name { get { return _name; } set { _name = value; } }
        public String TimeDimension { get { return _timeDimension; } set { _timeDimension = value; } }
        public String PrimaryKey { get { return _primaryKey; } set { _primaryKey = value; } }
        public String Source { get { return _source; } set { _source = value; } }
        public List<Dimension> Dimensions { get { return _dimensions; } set { _dimensions = value; } }
        public MeasureCollection Measures { get { return _measures; } set { _measures = value; } }
    }
}
