/*
 * Builds a fresh in-memory SQLite database for each test from the Dashboard.sql schema, six
 * WorkOrder rows and one ChartView row, and rebuilds the data mart, then drives a Dashboard made
 * by the factory. Rows flattens a result into one string, so each assertion states the exact rows
 * and their order. Row 4 is dated two years ago and the rest today, which lets the tests tell time
 * periods apart. Two tests change the saved configuration and restore the defaults when done.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;
using TrackIt.Core.BOM;
using TrackIt.Core.BOM.Common;
using TrackIt.Core.BOM.Dashboard;
using TrackIt.Core.Configuration;
using TrackIt.Core.Credential;
using TrackIt.Core.DataAccess;
using TrackIt.Utility.Filter;
using Xunit;

namespace TrackIt.Business.Dashboard.Tests
{
    /// <summary>Each call of the Dashboard, through the factory, on an in-memory database of a few rows.</summary>
    public class DashboardTests : IDisposable
    {
        /// <summary>
        /// Invariant culture and this pattern make the dates read back as the same text, so
        /// expected strings can be built from them.
        /// </summary>
        private static readonly String Today = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        private static readonly String TwoYearsAgo = DateTime.Today.AddYears(-2).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>
        /// An in-memory SQLite database lives only while its connection is open, so it is opened in
        /// the constructor and disposed in Dispose.
        /// </summary>
        private SqliteConnection _connection = new SqliteConnection("Data Source=:memory:");
        private DBSession _session;
        private Dashboard _dashboard = DashboardFactory.GetInstance(new SecurityCredentials());

        public DashboardTests()
        {
            _connection.Open();
            _session = new DBSession(_connection);
            // The schema file is read from the test output directory.
            _session.ExecuteNonQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dashboard.sql")));
            // Columns are id, technician, category, hours and open date; hours add up to Ann 9
            // (2+3+4), Cid 5, Bob 1 and Dan 1, and Ann's row 4 is the old one.
            _session.ExecuteNonQuery("INSERT INTO WorkOrder VALUES (1, 'Ann', 'Hardware', 2, '" + Today + "'), (2, 'Ann', 'Software', 3, '" + Today + "'), "
                + "(3, 'Bob', 'Hardware', 1, '" + Today + "'), (4, 'Ann', 'Hardware', 4, '" + TwoYearsAgo + "'), "
                + "(5, 'Cid', 'Software', 5, '" + Today + "'), (6, 'Dan', 'Hardware', 1, '" + Today + "')");
            // Doubled quotes escape SQL quotes, giving the name Ann's work and the stored query
            // Technician = 'Ann' for technician 7.
            _session.ExecuteNonQuery("INSERT INTO ChartView VALUES (1, 7, 'Ann''s work', 'WorkOrderMart', 'OpenDate', 'Technician = ''Ann''')");
            // With a threshold of 0 the mart is rebuilt at once, so WorkOrderMart holds all six
            // rows before any test runs.
            _dashboard.RecalcDataMart(_session, 0);
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        /// <summary>The rows of a data set as "a|b;c|d".</summary>
        private static String Rows(DataSet dataSet)
        {
            List<String> rows = new List<String>();
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                // Invariant culture keeps numbers and dates in the same form on any machine.
                rows.Add(String.Join("|", Array.ConvertAll(row.ItemArray, value => Convert.ToString(value, CultureInfo.InvariantCulture))));
            }
            return String.Join(";", rows);
        }

        private Chart NewChart(int measure)
        {
            DashboardViewDefinition view = _dashboard.GetDashboardViewDefinition("WorkOrderMart");
            // Measure 0 is COUNT(*) and measure 1 is SUM(Hours), in the order the view definition
            // lists them.
            return new Chart { TableName = view.Name, FirstGrouping = view.Dimensions[0], Measure = view.Measures[measure] };
        }

        private static void AssertError(DashboardErrorCode code, Action call)
        {
            // Error codes are compared by reference, as shared objects.
            Assert.Same(code, Assert.Throws<DashboardException>(call).ErrorCode);
        }

        [Fact]
        public void ViewDefinitionsComeFromTheConfiguration()
        {
            _dashboard.LoadDashboardViewDefinitions();
            DashboardViewDefinition view = _dashboard.GetDashboardViewDefinition("WorkOrderMart");

            Assert.Equal("OpenDate", view.TimeDimension);
            Assert.Equal(new[] { "Technician", "Category" }, view.Dimensions.ConvertAll(dimension => dimension.FieldName));
            Assert.All(view.Dimensions, dimension => Assert.Equal("WorkOrderMart", dimension.TableName));
            Assert.Equal(new[] { "COUNT(*)", "SUM(Hours)" }, view.Measures.ConvertAll(measure => measure.Expression));
            // An unknown view name and an empty name give different codes.
            AssertError(DashboardErrorCode.NoCorrespondingViewWasFound, () => _dashboard.GetDashboardViewDefinition("Nothing"));
            AssertError(DashboardErrorCode.NullOrEmptyArgument, () => _dashboard.GetDashboardViewDefinition(""));
        }

        [Fact]
        public void EachTimeSliceHoldsTodayAndNotTwoYearsAgo()
        {
            TimeSliceCollection timeSlices = _dashboard.GetTimeSlices();

            // There is one slice per name of the TimeSlice enum, in the same order, each captioned
            // with that name.
            Assert.Equal(Enum.GetNames(typeof(TrackIt.Core.BOM.Dashboard.TimeSlice)), timeSlices.ConvertAll(timeSlice => timeSlice.Caption));
            foreach (TimeSlice timeSlice in timeSlices)
            {
                // Row 3 is dated today and row 4 two years ago, so every slice must keep only row
                // 3.
                DataSet rows = _dashboard.GetChartDataSet(_session, timeSlice.Caption, "OpenDate", "WorkOrder", "WorkOrderId IN (3, 4)");
                Assert.Equal("3|Bob|Hardware|1|" + Today, Rows(rows));
            }
        }

        [Fact]
        public void RecalcDataMartRebuildsTheViewsOnlyPastTheThreshold()
        {
            _session.ExecuteNonQuery("INSERT INTO WorkOrder VALUES (7, 'Eve', 'Hardware', 1, '" + Today + "')");

            // With 60 the mart keeps its six rows and misses row 7; with 0 it is rebuilt and
            // counts seven.
            _dashboard.RecalcDataMart(_session, 60);
            Assert.Equal("6", Rows(_session.ExecuteQuery("SELECT COUNT(*) FROM WorkOrderMart")));
            _dashboard.RecalcDataMart(_session, 0);
            Assert.Equal("7", Rows(_session.ExecuteQuery("SELECT COUNT(*) FROM WorkOrderMart")));
        }

        [Fact]
        public void LoadValuesForDimensionGivesItsDistinctValuesSorted()
        {
            Dimension technician = _dashboard.GetDashboardViewDefinition("WorkOrderMart").Dimensions[0];

            // The values are set on the dimension object passed in; Ann's three rows give one
            // value.
            _dashboard.LoadValuesForDimension(_session, technician);

            Assert.Equal(new[] { "Ann", "Bob", "Cid", "Dan" }, technician.Values);
            // A field the table lacks surfaces as DimensionValuesError, not as the database's own
            // exception.
            AssertError(DashboardErrorCode.DimensionValuesError, () => _dashboard.LoadValuesForDimension(_session, new Dimension { FieldName = "Nothing", TableName = "WorkOrder" }));
        }

        [Fact]
        public void DrillAcrossGivesTheRowsOfTheIds()
        {
            // No time period applies here, so the two-year-old row 4 is returned along with row 5.
            DataSet rows = _dashboard.GetDrillAcrossDataSet(_session, "WorkOrderMart", "WorkOrderId", new IdCollection { 4, 5 });

            Assert.Equal("4|Ann|Hardware|4|" + TwoYearsAgo + ";5|Cid|Software|5|" + Today, Rows(rows));
            AssertError(DashboardErrorCode.NullOrEmptyArgument, () => _dashboard.GetDrillAcrossDataSet(_session, "WorkOrderMart", "WorkOrderId", new IdCollection()));
        }

        [Fact]
        public void ChartViewsOfATechnicianAndTheirDataForATimeSlice()
        {
            // Views are looked up by technician 7 from the ChartView row.
            GridViewCollection views = _dashboard.GetChartViews(_session, 7);
            GridView view = _dashboard.GetChartView(_session, views[0].Id);

            Assert.Equal("Ann's work", view.Name);
            // A technician with no views and an unknown view id both give null, not an empty
            // result.
            Assert.Null(_dashboard.GetChartViews(_session, 8));
            Assert.Null(_dashboard.GetChartView(_session, 2));
            // ThisYear keeps Ann's rows 1 and 2 and drops the two-year-old row 4.
            DataSet rows = _dashboard.GetChartDataSet(_session, "ThisYear", view.TimeDimension, view.TableName, view.Query);
            Assert.Equal("1|Ann|Hardware|2|" + Today + ";2|Ann|Software|3|" + Today, Rows(rows));
        }

        [Fact]
        public void ChartDataSetGroupsFiltersAndKeepsTheTop()
        {
            Chart chart = NewChart(0);
            // With no time period Ann counts 3, as her old row 4 is included.
            Assert.Equal("Ann|3;Bob|1;Cid|1;Dan|1", Rows(_dashboard.GetChartDataSet(_session, chart)));

            // Adding the Category grouping, the Today period and Category = Hardware leaves rows
            // 1, 3 and 6, one each for Ann, Bob and Dan.
            chart.SecondGrouping = _dashboard.GetDashboardViewDefinition("WorkOrderMart").Dimensions[1];
            chart.TimePeriod = new TimeSlice(TrackIt.Core.BOM.Dashboard.TimeSlice.Today);
            chart.Filter = new FilterParameter { Type = ParameterType.EqualTo, Field = "Category", Value = "Hardware" };
            Assert.Equal("Ann|Hardware|1;Bob|Hardware|1;Dan|Hardware|1", Rows(_dashboard.GetChartDataSet(_session, chart)));
            Assert.Contains("Category = 'Hardware'", chart.ActiveQuery);

            Chart top = NewChart(1);
            top.IsTopQuery = true;
            // Hours summed per technician are sorted from high to low and cut to three rows, so
            // Dan's 1 is dropped while Bob's equal 1 stays.
            Assert.Equal("Ann|9;Cid|5;Bob|1", Rows(_dashboard.GetChartDataSet(_session, top)));
        }

        [Fact]
        public void IncompleteChartNamesWhatIsMissing()
        {
            Chart chart = NewChart(0);
            chart.FirstGrouping = null;

            // The message names the missing property, FirstGrouping.
            DashboardException exception = Assert.Throws<DashboardException>(() => _dashboard.GetChartDataSet(_session, chart));
            Assert.Same(DashboardErrorCode.ChartIsIncomplete, exception.ErrorCode);
            Assert.Contains("FirstGrouping", exception.Message);
            // Once the chart is complete the unknown table name is what fails.
            chart.TableName = "Nothing";
            chart.FirstGrouping = new BaseDimension { FieldName = "Technician" };
            chart.TimePeriod = new TimeSlice(TrackIt.Core.BOM.Dashboard.TimeSlice.Today);
            AssertError(DashboardErrorCode.NoCorrespondingViewWasFound, () => _dashboard.GetChartDataSet(_session, chart));
        }

        [Fact]
        public void AnalysisDataSetGivesEachMeasureInItsTimePeriod()
        {
            Analysis analysis = new Analysis { TableName = "WorkOrderMart", GroupByFields = "Technician",
                Measures = _dashboard.GetDashboardViewDefinition("WorkOrderMart").Measures,
                TimePeriod = new TimeSlice(TrackIt.Core.BOM.Dashboard.TimeSlice.Today) };

            // Today leaves Ann's rows 1 and 2, a count of 2 and hours 5; the other technicians
            // each have one row.
            Assert.Equal("Ann|2|5;Bob|1|1;Cid|1|5;Dan|1|1", Rows(_dashboard.GetAnalysisDataSet(_session, analysis)));
            analysis.TableName = "WorkOrder";
            analysis.TimeDimension = "OpenDate";
            // Querying the base table with its time dimension gives the same rows as the mart.
            Assert.Equal("Ann|2|5;Bob|1|1;Cid|1|5;Dan|1|1", Rows(_dashboard.GetAnalysisDataSet(_session, analysis)));
        }

        [Fact]
        public void CallWithoutCredentialsIsRefused()
        {
            // The factory still returns a dashboard for a null credential; only its calls are
            // refused.
            Dashboard dashboard = DashboardFactory.GetInstance(null);

            AssertError(DashboardErrorCode.ClientCredentialsMustBePassedToThisComponent, () => dashboard.GetTimeSlices());
        }

        [Fact]
        public void QueryBuilderFallsBackToTheDefaultAndAnUnknownOneFails()
        {
            try
            {
                ConfigurationSection configuration = Dashboard.Configuration;
                // With no QueryBuilder set, a fresh dashboard still groups as in the test above.
                configuration.GetSection("Other")["QueryBuilder"] = null;
                Dashboard.SaveConfiguration(configuration);
                Assert.Equal("Ann|3;Bob|1;Cid|1;Dan|1", Rows(DashboardFactory.GetInstance(new SecurityCredentials()).GetChartDataSet(_session, NewChart(0))));

                // A type name that cannot be created gives FailToCreateQueryBuilder.
                configuration.GetSection("Other")["QueryBuilder"] = "TrackIt.Core.Dashboard.NoQueryBuilder";
                Dashboard.SaveConfiguration(configuration);
                AssertError(DashboardErrorCode.FailToCreateQueryBuilder,
                    () => DashboardFactory.GetInstance(new SecurityCredentials()).GetChartDataSet(_session, NewChart(0)));
            }
            finally
            {
                // The defaults are saved back even when an assert fails, so later tests see the
                // shipped builder.
                Dashboard.SaveConfiguration(Dashboard.ConfigurationDefault);
            }
        }
    }
}
