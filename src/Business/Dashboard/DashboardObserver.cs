using System;
using TrackIt.Core.BOM.Dashboard;
using TrackIt.Core.BOM;
using TrackIt.Core.DataAccess;

namespace TrackIt.Business.Dashboard
{
	/// <summary>
	/// This class defines an abstract observer class for the Dashboard.
	/// The observer can be used to create pre and post operation behavior for
	/// the component. This is the hook for logging for a deployment mode that
	/// uses client/server (AKA Remote) processing. 
	/// </summary>
	/// <remarks>Classes deriving from AbstractDashboardObserver must be marked
	/// as serializable.</remarks>
    [System.Diagnostics.DebuggerNonUserCode()]
    public abstract class AbstractDashboardObserver
    {
        /// <summary>
        /// Each Dashboard API method has a Pre/Post pair with the same parameters. Adding an API
        /// method means adding a pair here, which every derived observer must then implement.
        /// </summary>
        public abstract void PreGetChartDataSet(DBSession session, Chart chart);
        public abstract void PostGetChartDataSet(DBSession session, Chart chart);

        /// <summary>
        /// These mirror the second GetChartDataSet overload, so an implementation can tell which
        /// form was called.
        /// </summary>
        public abstract void PreGetChartDataSet(DBSession session, string timeSlice, string timeDimension, string tableName, string query);
        public abstract void PostGetChartDataSet(DBSession session, string timeSlice, string timeDimension, string tableName, string query);

        public abstract void PreGetAnalysisDataSet(DBSession session, Analysis analysis);
        public abstract void PostGetAnalysisDataSet(DBSession session, Analysis analysis);

        public abstract void PreGetDrillAcrossDataSet(DBSession session, String tableName, String primaryKey, IdCollection ids);
        public abstract void PostGetDrillAcrossDataSet(DBSession session, String tableName, String primaryKey, IdCollection ids);

        public abstract void PreGetChartViews(DBSession session, int technicianId);
        public abstract void PostGetChartViews(DBSession session, int technicianId);

        public abstract void PreGetChartView(DBSession session, int id);
        public abstract void PostGetChartView(DBSession session, int id);

        public abstract void PreGetDashboardViewDefinition(String dashboardViewName);
        public abstract void PostGetDashboardViewDefinition(String dashboardViewName);
        
		/// <summary>
		/// GetTimeSlices and LoadDashboardViewDefinitions take no session, so their hooks take no
		/// arguments.
		/// </summary>
		public abstract void PreGetTimeSlices();
		public abstract void PostGetTimeSlices();
		
		public abstract void PreRecalcDataMart(DBSession session, int recalcThresholdInMinutes);
		public abstract void PostRecalcDataMart(DBSession session, int recalcThresholdInMinutes);
		
		public abstract void PreLoadValuesForDimension(DBSession session, Dimension dimension);
		public abstract void PostLoadValuesForDimension(DBSession session, Dimension dimension);
		
        public abstract void PreLoadDashboardViewDefinitions();
        public abstract void PostLoadDashboardViewDefinitions();
    }
}
