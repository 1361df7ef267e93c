/*
 * Opens an SQLite database, runs the Dashboard.sql script, and seeds sample work orders and one
 * chart view when the WorkOrder table is empty. It then rebuilds the data mart and prints the time
 * slices, a view definition, the dimension values, and the chart, analysis, drill-across and
 * saved-view results. RecalcDataMart must run before any view table is queried, because it builds
 * each view's table anew from its Source.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using TrackIt.Business.Dashboard;
using TrackIt.Core.BOM;
using TrackIt.Core.BOM.Common;
using TrackIt.Core.BOM.Dashboard;
using TrackIt.Core.Credential;
using TrackIt.Core.DataAccess;
using TimeSlice = TrackIt.Business.Dashboard.TimeSlice;

// What the product's console does with the Dashboard, on an SQLite database: the file given, else one in memory.
using SqliteConnection connection = new SqliteConnection("Data Source=" + (args.Length > 0 ? args[0] : ":memory:"));
connection.Open();
DBSession session = new DBSession(connection);
session.ExecuteNonQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dashboard.sql")));
// Seeding only into an empty table keeps a reused database file from getting duplicate rows.
if (Convert.ToInt64(session.ExecuteQuery("SELECT COUNT(*) FROM WorkOrder").Tables[0].Rows[0][0]) == 0)
{
    // Dates are written in SQLQueryBuilder.DateFormat, so the text comparisons in its time
    // conditions order them correctly.
    String today = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
    // A year-old row falls before January 1, so ThisYear and ThisMonth leave it out.
    String lastYear = DateTime.Today.AddYears(-1).ToString("yyyy-MM-dd HH:mm:ss");
    session.ExecuteNonQuery("INSERT INTO WorkOrder (Technician, Category, Hours, OpenDate) VALUES ('Ann', 'Hardware', 2, '" + today
        + "'), ('Ann', 'Software', 3, '" + today + "'), ('Bob', 'Hardware', 1.5, '" + today + "'), ('Bob', 'Network', 4, '" + lastYear + "')");
    session.ExecuteNonQuery("INSERT INTO ChartView (TechnicianId, Name, TableName, TimeDimension, Query) "
        + "VALUES (1, 'Hardware work orders', 'WorkOrderMart', 'OpenDate', 'Category = ''Hardware''')");
}

Dashboard dashboard = DashboardFactory.GetInstance(new SecurityCredentials());
// With a threshold of 0 minutes, the elapsed time is never under it, so the recalculation always
// runs.
dashboard.RecalcDataMart(session, 0);

Console.WriteLine("Time slices: " + String.Join(", ", dashboard.GetTimeSlices().ConvertAll(timeSlice => timeSlice.Caption)));
DashboardViewDefinition view = dashboard.GetDashboardViewDefinition("WorkOrderMart");
Console.WriteLine("View " + view.Name + " from: " + view.Source);
Console.WriteLine("  dimensions: " + String.Join(", ", view.Dimensions.ConvertAll(dimension => dimension.FieldName))
    + "; measures: " + String.Join(", ", view.Measures.ConvertAll(measure => measure.Name + " = " + measure.Expression)));
// The values are stored into the dimension's Values list and read back on the next line.
dashboard.LoadValuesForDimension(session, view.Dimensions[0]);
Console.WriteLine("Values of " + view.Dimensions[0].FieldName + ": " + String.Join(", ", view.Dimensions[0].Values));

Chart chart = new Chart { TableName = view.Name, FirstGrouping = view.Dimensions[0], SecondGrouping = view.Dimensions[1], Measure = view.Measures[0] };
Print("Chart: " + view.Measures[0].Name + " by " + view.Dimensions[0].FieldName + " and " + view.Dimensions[1].FieldName, dashboard.GetChartDataSet(session, chart));
Analysis analysis = new Analysis { TableName = view.Name, GroupByFields = view.Dimensions[0].FieldName, Measures = view.Measures,
    TimePeriod = new TimeSlice(TrackIt.Core.BOM.Dashboard.TimeSlice.ThisMonth) };
Print("Analysis by " + analysis.GroupByFields + ", this month", dashboard.GetAnalysisDataSet(session, analysis));
Print("Drill across to work orders 1 and 4", dashboard.GetDrillAcrossDataSet(session, view.Name, view.PrimaryKey, new IdCollection { 1, 4 }));

// GetChartViews returns null when the technician has no views, so the lines below rely on the
// seeded view.
GridViewCollection chartViews = dashboard.GetChartViews(session, 1);
Console.WriteLine("Chart views of technician 1: " + String.Join(", ", chartViews.ConvertAll(chartView => chartView.Id + " " + chartView.Name)));
GridView saved = dashboard.GetChartView(session, chartViews[0].Id);
// "ThisYear" is parsed case-insensitively, and the saved query is parenthesized and ANDed with the
// time condition.
Print(saved.Name + ", this year", dashboard.GetChartDataSet(session, "ThisYear", saved.TimeDimension, saved.TableName, saved.Query));

static void Print(String title, DataSet dataSet)
{
    Console.WriteLine(title + ":");
    foreach (DataRow row in dataSet.Tables[0].Rows)
    {
        Console.WriteLine("  " + String.Join(" | ", row.ItemArray));
    }
}
