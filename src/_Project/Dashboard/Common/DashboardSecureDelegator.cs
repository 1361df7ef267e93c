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
        InstanceInformation GetInstanceInformation();
        DataSet GetChartDataSet(SecurityCredentials credentials, DBSession session, Chart chart);
        DataSet GetChartDataSet(SecurityCredentials credentials, DBSession session, string timeSlice, string timeDimension, string tableName, string query);
        DataSet GetAnalysisDataSet(SecurityCredentials credentials, DBSession session, Analysis analysis);
        DataSet GetDrillAcrossDataSet(SecurityCredentials credentials, DBSession session, String tableName, String primaryKey, IdCollection ids);
        GridViewCollection GetChartViews(SecurityCredentials credentials, DBSession session, int technicianId);
        GridView GetChartView(SecurityCredentials credentials, DBSession session, int id);
        TrackIt.Core.BOM.Dashboard.DashboardViewDefinition GetDashboardViewDefinition(SecurityCredentials credentials, String dashboardViewName);
        TimeSliceCollection GetTimeSlices(SecurityCredentials credentials);
		void RecalcDataMart(SecurityCredentials credentials, DBSession session, int recalcThresholdInMinutes);
		void LoadValuesForDimension(SecurityCredentials credentials, DBSession session, Dimension dimension);
        void LoadDashboardViewDefinitions(SecurityCredentials credentials);

        void OnInit(Object initData);
        void OnReinit(Object initData);
        void OnRegister();
        void OnDispose();
        void OnRelease();
    }
}
