/*
 * Sits between DashboardLocal and the concrete DashboardImpl. The interface mirrors the Dashboard
 * API with the caller's credentials added as the first parameter of each data method. The class
 * forwards every data call to one DashboardImpl it owns, once Authorize accepts the credentials.
 * Authorize only checks that the credentials are not null. GetInstanceInformation and the
 * lifecycle hooks take no credentials, and of the hooks only OnReinit does any work, reloading the
 * view definitions. DashboardLocal creates one delegator per instance by default, so each wrapper
 * gets its own DashboardImpl.
 */
using System;
using System.Data;
using TrackIt.Framework.Component;
using TrackIt.Core.BOM;
using TrackIt.Core.BOM.Common;
using TrackIt.Core.BOM.Dashboard;
using TrackIt.Core.DataAccess;
using TrackIt.Utility.Common;
using TrackIt.Utility.Common.Logging;
using TrackIt.Utility.Common.Data;
using TrackIt.Core.Credential;
using TrackIt.Core.Dashboard;

namespace TrackIt.Business.Dashboard
{
	/// <summary>
	/// This interface defines the security API for the Dashboard component. It
	/// is patterned as a shadow mirror for the Dashboard component, where each
	/// method creates a query to see if the requested operation is valid for
	/// the given ClientCredentials, and then delegates to the concrete
	/// instance to get processing done.
	/// </summary>
    public interface IDashboardSecureDelegator : IDisposable
    {
        /// <summary>
        /// Takes no credentials; DashboardFactory.GetInstanceInformation reaches it through a fresh
        /// wrapper.
        /// </summary>
        InstanceInformation GetInstanceInformation();
        /// <summary>
        /// Every data method takes the credentials first and the same arguments as the matching
        /// Dashboard method after them.
        /// </summary>
        DataSet GetChartDataSet(SecurityCredentials credentials, DBSession session, Chart chart);
        DataSet GetChartDataSet(SecurityCredentials credentials, DBSession session, string timeSlice, string timeDimension, string tableName, string query);
        DataSet GetAnalysisDataSet(SecurityCredentials credentials, DBSession session, Analysis analysis);
        DataSet GetDrillAcrossDataSet(SecurityCredentials credentials, DBSession session, String tableName, String primaryKey, IdCollection ids);
        GridViewCollection GetChartViews(SecurityCredentials credentials, DBSession session, int technicianId);
        GridView GetChartView(SecurityCredentials credentials, DBSession session, int id);
        DashboardViewDefinition GetDashboardViewDefinition(SecurityCredentials credentials, String dashboardViewName);
        TimeSliceCollection GetTimeSlices(SecurityCredentials credentials);
		void RecalcDataMart(SecurityCredentials credentials, DBSession session, int recalcThresholdInMinutes);
		void LoadValuesForDimension(SecurityCredentials credentials, DBSession session, Dimension dimension);
        void LoadDashboardViewDefinitions(SecurityCredentials credentials);

        /// <summary>
        /// The lifecycle hooks take no credentials; DashboardLocal forwards OnReinit, OnRegister,
        /// OnRelease and OnDispose to them.
        /// </summary>
        void OnInit(Object initData);
        void OnReinit(Object initData);
        void OnRegister();
        void OnDispose();
        void OnRelease();
    }

	/// <summary>
	/// The secure delegator of the Dashboard component: it refuses a call that
	/// brings no client credentials, and delegates every other call to the
	/// concrete instance, DashboardImpl.
	/// </summary>
    public class DashboardSecureDelegator : IDashboardSecureDelegator
    {
        /// <summary>
        /// Created with the delegator and kept for its lifetime, so every call through this
        /// delegator reaches the same object.
        /// </summary>
        private DashboardImpl _dashboard = new DashboardImpl();	/// The concrete instance that does the work.

        public InstanceInformation GetInstanceInformation()
        {
            // Built fresh on each call with fixed values, without a credential check.
            return new InstanceInformation("Dashboard", ComponentInstanceType.Local);
        }

        public DataSet GetChartDataSet(SecurityCredentials credentials, DBSession session, Chart chart)
        {
            // Authorize runs first, so null credentials throw before any work is done.
            return Authorize(credentials).GetChartDataSet(session, chart);
        }

        public DataSet GetChartDataSet(SecurityCredentials credentials, DBSession session, string timeSlice, string timeDimension, string tableName, string query)
        {
            return Authorize(credentials).GetChartDataSet(session, timeSlice, timeDimension, tableName, query);
        }

        public DataSet GetAnalysisDataSet(SecurityCredentials credentials, DBSession session, Analysis analysis)
        {
            return Authorize(credentials).GetAnalysisDataSet(session, analysis);
        }

        public DataSet GetDrillAcrossDataSet(SecurityCredentials credentials, DBSession session, String tableName, String primaryKey, IdCollection ids)
        {
            return Authorize(credentials).GetDrillAcrossDataSet(session, tableName, primaryKey, ids);
        }

        public GridViewCollection GetChartViews(SecurityCredentials credentials, DBSession session, int technicianId)
        {
            return Authorize(credentials).GetChartViews(session, technicianId);
        }

        public GridView GetChartView(SecurityCredentials credentials, DBSession session, int id)
        {
            return Authorize(credentials).GetChartView(session, id);
        }

        public DashboardViewDefinition GetDashboardViewDefinition(SecurityCredentials credentials, String dashboardViewName)
        {
            // Needs no session; the definition is looked up by view name only.
            return Authorize(credentials).GetDashboardViewDefinition(dashboardViewName);
        }

        public TimeSliceCollection GetTimeSlices(SecurityCredentials credentials)
        {
            return Authorize(credentials).GetTimeSlices();
        }

        public void RecalcDataMart(SecurityCredentials credentials, DBSession session, int recalcThresholdInMinutes)
        {
            // The threshold is passed through unchanged.
            Authorize(credentials).RecalcDataMart(session, recalcThresholdInMinutes);
        }

        public void LoadValuesForDimension(SecurityCredentials credentials, DBSession session, Dimension dimension)
        {
            Authorize(credentials).LoadValuesForDimension(session, dimension);
        }

        public void LoadDashboardViewDefinitions(SecurityCredentials credentials)
        {
            Authorize(credentials).LoadDashboardViewDefinitions();
        }

        /// <summary>
        /// Does nothing, because credentials come with each call rather than at initialization.
        /// </summary>
        public void OnInit(Object initData) {}

		/// <summary>Loads the view definitions of the configuration again.</summary>
        public void OnReinit(Object initData)
        {
            // Reloads the view definitions with no credential check, unlike
            // LoadDashboardViewDefinitions.
            _dashboard.LoadDashboardViewDefinitions();
        }

        public void OnRegister() {}
        /// <summary>
        /// These do nothing; DashboardLocal.Dispose still drops its reference to the delegator
        /// afterwards.
        /// </summary>
        public void OnDispose() {}
        public void OnRelease() {}
        public void Dispose() {}

		/// <summary>The concrete instance, for a caller that brings client credentials.</summary>
        private DashboardImpl Authorize(SecurityCredentials credentials)
        {
            // Only null is refused; any non-null credentials object passes.
            if (credentials == null)
            {throw new DashboardException(DashboardErrorCode.ClientCredentialsMustBePassedToThisComponent);}
            return _dashboard;
        }
    }
}
