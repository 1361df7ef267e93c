using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using TrackIt.Business.Dashboard;
using TrackIt.Core.BOM;
using TrackIt.Core.BOM.Common;
using TrackIt.Core.BOM.Dashboard;
using TrackIt.Core.Configuration;
using TrackIt.Core.DataAccess;
using TrackIt.Utility.Common;
using TrackIt.Utility.Common.Logging;
using TrackIt.Utility.Filter;
using BusinessDashboard = TrackIt.Business.Dashboard.Dashboard;
using TimeSlice = TrackIt.Core.BOM.Dashboard.TimeSlice;

namespace TrackIt.Core.Dashboard
{
    /// <summary>
    /// Concrete instance of the Dashboard component: does the work of each call
    /// on the session's database, with the SQL of the configured query builder.
    /// </summary>
    public class DashboardImpl
    {
        private static Dictionary<String, DashboardViewDefinition> _viewDefinitions;	/// The view definitions of the configuration, by name.
        private static DateTime _lastRecalc = DateTime.MinValue;	/// When the data mart was last recalculated in this process.
        private static Object _recalcLock = new Object();			/// Keeps two recalculations from running at once.
        private SQLQueryBuilder _queryBuilder;						/// The query builder named by the configuration.

        /// <summary>Reads the view definitions of the configuration's DashboardViews section.</summary>
        public void LoadDashboardViewDefinitions()
        {
            Dictionary<String, DashboardViewDefinition> definitions = new Dictionary<String, DashboardViewDefinition>(StringComparer.OrdinalIgnoreCase);
            try
            {
                foreach (ConfigurationSection viewSection in BusinessDashboard.Configuration.GetSection("DashboardViews").Sections)
                {
                    DashboardViewDefinition view = new DashboardViewDefinition { Name = viewSection["Name"], TimeDimension = viewSection["TimeDimension"],
                        PrimaryKey = viewSection["PrimaryKey"], Source = viewSection["Source"] };
                    foreach (ConfigurationSection section in viewSection.Sections)
                    {
                        if (section.Name == "Dimension")
                        {
                            view.Dimensions.Add(new Dimension { Id = int.Parse(section["Id"], CultureInfo.InvariantCulture), FieldName = section["FieldName"], TableName = view.Name });
                        }
                        else if (section.Name == "Measure")
                        {
                            view.Measures.Add(new Measure { Name = section["Name"], Expression = section["Expression"] });
                        }
                    }
                    definitions.Add(view.Name, view);
                }
            }
            catch (Exception e)
            {
                throw new DashboardException(e, DashboardErrorCode.ConfigurationFileError);
            }
            _viewDefinitions = definitions;
        }

        public DashboardViewDefinition GetDashboardViewDefinition(String dashboardViewName)
        {
            if (ValueUtility.IsEmptyOrNullString(dashboardViewName))
            {throw new DashboardException(DashboardErrorCode.NullOrEmptyArgument, "dashboardViewName");}
            DashboardViewDefinition view;
            if (!ViewDefinitions.TryGetValue(dashboardViewName, out view))
            {throw new DashboardException(DashboardErrorCode.NoCorrespondingViewWasFound, dashboardViewName);}
            return view;
        }

        public TimeSliceCollection GetTimeSlices()
        {
            TimeSliceCollection timeSlices = new TimeSliceCollection();
            foreach (TimeSlice timeSlice in Enum.GetValues(typeof(TimeSlice)))
            {
                timeSlices.Add(new TrackIt.Business.Dashboard.TimeSlice(timeSlice));
            }
            return timeSlices;
        }

        /// <summary>Builds the table of each view that has a Source anew, unless that was done in the last minutes given.</summary>
        public void RecalcDataMart(DBSession session, int recalcThresholdInMinutes)
        {
            lock (_recalcLock)
            {
                if (DateTime.Now - _lastRecalc < TimeSpan.FromMinutes(recalcThresholdInMinutes)) return;
                foreach (DashboardViewDefinition view in ViewDefinitions.Values)
                {
                    if (ValueUtility.IsEmptyOrNullString(view.Source)) continue;
                    foreach (String statement in QueryBuilder.BuildRecalcStatements(view)) session.ExecuteNonQuery(statement);
                }
                _lastRecalc = DateTime.Now;
            }
        }

        /// <summary>Loads the distinct values of the dimension's field in its table, sorted, into its Values.</summary>
        public void LoadValuesForDimension(DBSession session, Dimension dimension)
        {
            try
            {
                List<String> values = new List<String>();
                foreach (DataRow row in session.ExecuteQuery(QueryBuilder.BuildDistinctQuery(dimension.TableName, dimension.FieldName)).Tables[0].Rows)
                {
                    values.Add(Convert.ToString(row[0], CultureInfo.InvariantCulture));
                }
                dimension.Values = values;
            }
            catch (Exception e) when (!(e is DashboardException))
            {
                throw new DashboardException(e, DashboardErrorCode.DimensionValuesError, dimension.FieldName, dimension.TableName);
            }
        }

        /// <summary>The rows of the table whose primary key is one of the ids.</summary>
        public DataSet GetDrillAcrossDataSet(DBSession session, String tableName, String primaryKey, IdCollection ids)
        {
            if (ValueUtility.IsEmptyOrNullString(tableName)) {throw new DashboardException(DashboardErrorCode.NullOrEmptyArgument, "tableName");}
            if (ValueUtility.IsEmptyOrNullString(primaryKey)) {throw new DashboardException(DashboardErrorCode.NullOrEmptyArgument, "primaryKey");}
            if (ids == null || ids.Count == 0) {throw new DashboardException(DashboardErrorCode.NullOrEmptyArgument, "ids");}
            return session.ExecuteQuery(QueryBuilder.BuildSelectQuery(tableName, QueryBuilder.BuildInCondition(primaryKey, ids)));
        }

        /// <summary>The saved chart views of a technician, null when there is none.</summary>
        public GridViewCollection GetChartViews(DBSession session, int technicianId)
        {
            GridViewCollection views = LoadChartViews(session, QueryBuilder.BuildEqualCondition("TechnicianId", technicianId));
            return views.Count == 0 ? null : views;
        }

        /// <summary>A saved chart view, null when there is none.</summary>
        public GridView GetChartView(DBSession session, int id)
        {
            GridViewCollection views = LoadChartViews(session, QueryBuilder.BuildEqualCondition("ChartViewId", id));
            return views.Count == 0 ? null : views[0];
        }

        /// <summary>The data set of a chart: its measure by its groupings, in its time period, under its filter.</summary>
        public DataSet GetChartDataSet(DBSession session, Chart chart)
        {
            if (ValueUtility.IsEmptyOrNullString(chart.TableName)) {throw new DashboardException(DashboardErrorCode.ChartIsIncomplete, "TableName");}
            if (chart.Measure == null) {throw new DashboardException(DashboardErrorCode.ChartIsIncomplete, "Measure");}
            if (chart.FirstGrouping == null) {throw new DashboardException(DashboardErrorCode.ChartIsIncomplete, "FirstGrouping");}
            String groupByFields = chart.FirstGrouping.FieldName;
            if (chart.DisplayingTwoGroups()) {groupByFields += ", " + chart.SecondGrouping.FieldName;}
            return GetGroupedDataSet(session, chart, groupByFields, new MeasureCollection { chart.Measure }, null, chart.IsFilterEmpty() ? null : chart.Filter);
        }

        /// <summary>The rows of a table whose time dimension lies in the time slice and that meet the query, an SQL condition that may be empty.</summary>
        public DataSet GetChartDataSet(DBSession session, String timeSlice, String timeDimension, String tableName, String query)
        {
            try
            {
                TimeSlice slice = (TimeSlice)Enum.Parse(typeof(TimeSlice), timeSlice, true);
                String condition = ValueUtility.IsEmptyOrNullString(query) ? null : "(" + query + ")";
                return session.ExecuteQuery(QueryBuilder.BuildSelectQuery(tableName, QueryBuilder.BuildTimeCondition(timeDimension, slice), condition));
            }
            catch (Exception e) when (!(e is DashboardException))
            {
                throw new DashboardException(e, DashboardErrorCode.ErrorGettingTheChartDataSet);
            }
        }

        /// <summary>The data set of an analysis: each of its measures by its group by fields.</summary>
        public DataSet GetAnalysisDataSet(DBSession session, Analysis analysis)
        {
            return GetGroupedDataSet(session, analysis, analysis.GroupByFields, analysis.Measures, analysis.TimeDimension, analysis.Filter);
        }

        /// <summary>
        /// Runs the grouped query of a chart or an analysis and leaves it in its ActiveQuery. Its time
        /// period applies to the time dimension given, else to that of the view of its table.
        /// </summary>
        private DataSet GetGroupedDataSet(DBSession session, Kpi kpi, String groupByFields, MeasureCollection measures, String timeDimension, FilterParameter filter)
        {
            try
            {
                String timeCondition = null;
                if (kpi.TimePeriod != null)
                {
                    if (ValueUtility.IsEmptyOrNullString(timeDimension)) {timeDimension = GetDashboardViewDefinition(kpi.TableName).TimeDimension;}
                    timeCondition = QueryBuilder.BuildTimeCondition(timeDimension, kpi.TimePeriod.EnumTimeSlice);
                }
                String filterCondition = filter != null && filter.Type == ParameterType.EqualTo ? QueryBuilder.BuildEqualCondition(filter.Field, filter.Value) : null;
                int topCount = kpi.IsTopQuery ? int.Parse(BusinessDashboard.ConfigurationManager.OtherConfiguration["TopCount"], CultureInfo.InvariantCulture) : 0;
                kpi.ActiveQuery = QueryBuilder.BuildGroupQuery(kpi.TableName, groupByFields, measures, topCount, timeCondition, filterCondition);
                return session.ExecuteQuery(kpi.ActiveQuery);
            }
            catch (Exception e) when (!(e is DashboardException))
            {
                throw new DashboardException(e, DashboardErrorCode.ErrorGettingTheChartDataSet);
            }
        }

        private GridViewCollection LoadChartViews(DBSession session, String condition)
        {
            try
            {
                GridViewCollection views = new GridViewCollection();
                foreach (DataRow row in session.ExecuteQuery(QueryBuilder.BuildSelectQuery("ChartView", condition)).Tables[0].Rows)
                {
                    views.Add(new GridView { Id = Convert.ToInt32(row["ChartViewId"]), TechnicianId = Convert.ToInt32(row["TechnicianId"]),
                        Name = Convert.ToString(row["Name"]), TableName = Convert.ToString(row["TableName"]),
                        TimeDimension = Convert.ToString(row["TimeDimension"]), Query = Convert.ToString(row["Query"]) });
                }
                return views;
            }
            catch (Exception e) when (!(e is DashboardException))
            {
                throw new DashboardException(e, DashboardErrorCode.ChartViewsRetrievalError);
            }
        }

        private Dictionary<String, DashboardViewDefinition> ViewDefinitions
        {
            get
            {
                if (_viewDefinitions == null) {LoadDashboardViewDefinitions();}
                return _viewDefinitions;
            }
        }

        /// <summary>
        /// The query builder named by the QueryBuilder setting; none named, a warning
        /// is logged and the SQLQueryBuilder is used.
        /// </summary>
        private SQLQueryBuilder QueryBuilder
        {
            get
            {
                if (_queryBuilder == null)
                {
                    String queryBuilderType = BusinessDashboard.ConfigurationManager.OtherConfiguration["QueryBuilder"];
                    if (ValueUtility.IsEmptyOrNullString(queryBuilderType))
                    {
                        Log.Warn(BusinessDashboard.ServiceLoggingCategory, String.Format(DashboardErrorCode.NoQueryBuilderOnConfiguration.DefaultErrorMessage, typeof(SQLQueryBuilder).FullName));
                        _queryBuilder = new SQLQueryBuilder();
                    }
                    else
                    {
                        try
                        {
                            _queryBuilder = (SQLQueryBuilder)Activator.CreateInstance(Type.GetType(queryBuilderType, true));
                        }
                        catch (Exception e)
                        {
                            throw new DashboardException(e, DashboardErrorCode.FailToCreateQueryBuilder, queryBuilderType);
                        }
                    }
                }
                return _queryBuilder;
            }
        }
    }
}
