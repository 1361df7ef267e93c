using System;
using System.Data;
using TrackIt.Framework.Component;
using TrackIt.Core.BOM.Common;
using TrackIt.Core.BOM;
using TrackIt.Core.BOM.Dashboard;
using TrackIt.Core.DataAccess;
using TrackIt.Core.Credential;
using TrackIt.Core.Configuration;
using TrackIt.Utility.CodeGeneration;
using TrackIt.Utility.Common;
using TrackIt.Utility.Common.Logging;
using TrackIt.Utility.Common.Data;
using TrackIt.Utility.Filter;

namespace TrackIt.Business.Dashboard
{
	/// <summary>
	/// Concrete instance of the Dashboard Component that delegates
	/// processing to the secure delegator.
	/// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    public class DashboardLocal : Dashboard
    {
        /// <summary>
        /// Every public call below goes through this delegator with the stored credentials.
        /// Replacing it through the setter changes where all of them are checked and processed.
        /// </summary>
        private IDashboardSecureDelegator _secureDelegator = new DashboardSecureDelegator();				/// SecureDelegator that handles the security checking and processing delegation
        private AbstractDashboardObserver _observer;					/// Link to the observer (likely one that performs logging.
        /// <summary>
        /// This stays null until OnInit runs. While it is null, the delegator refuses every data
        /// call with ClientCredentialsMustBePassedToThisComponent.
        /// </summary>
        private SecurityCredentials _credentials = null;				/// Client Credentials passed on to the secure delegator.

        /// <summary>
        /// The secure delegator class that handles the call, after going through security authentication.
        /// </summary>
        public IDashboardSecureDelegator SecureDelegator
        {
            get { return _secureDelegator; }
            set { _secureDelegator = value; }
        }

		/// <summary>
		/// This property is not used in a stateless instance of the Dashboard.
		/// </summary>
        public override string Host
        {
            // The setter discards the value, and the factory's host argument never reaches this
            // instance.
            get { return "N/A"; }
            set
            {
            }
        }

		/// <summary>
		/// This property is not used in a stateless instance of the Dashboard.
		/// </summary>
        public override int Port
        {
            get { return -1; }
            set
            {
            }
        }

		public override DataSet GetChartDataSet(DBSession session, Chart chart)
		{
			// No credential check happens here. The delegator refuses the call when _credentials
			// is null.
			return this.SecureDelegator.GetChartDataSet(_credentials, session, chart);
		}

		public override DataSet GetChartDataSet(DBSession session, string timeSlice, string timeDimension, string tableName, string query)
		{
			return this.SecureDelegator.GetChartDataSet(_credentials, session, timeSlice, timeDimension, tableName, query);
		}
		
        public override DataSet GetAnalysisDataSet(DBSession session, Analysis analysis)
        {
            return this.SecureDelegator.GetAnalysisDataSet(_credentials, session, analysis);
        }

        public override DataSet GetDrillAcrossDataSet(DBSession session, String tableName, String primaryKey, IdCollection ids)
        {
            return this.SecureDelegator.GetDrillAcrossDataSet(_credentials, session, tableName, primaryKey, ids);
        }

        public override GridViewCollection GetChartViews(DBSession session, int technicianId)
        {
            return this.SecureDelegator.GetChartViews(_credentials, session, technicianId);
        }

        public override GridView GetChartView(DBSession session, int id)
        {
            return this.SecureDelegator.GetChartView(_credentials, session, id);
        }

        public override DashboardViewDefinition GetDashboardViewDefinition(String dashboardViewName)
        {
            return this.SecureDelegator.GetDashboardViewDefinition(_credentials, dashboardViewName);
        }

        public override TimeSliceCollection GetTimeSlices()
        {
            return this.SecureDelegator.GetTimeSlices(_credentials);
        }
        
        public override void RecalcDataMart(DBSession session, int recalcThresholdInMinutes)
		{
			this.SecureDelegator.RecalcDataMart(_credentials, session, recalcThresholdInMinutes);
		}

		public override void LoadValuesForDimension(DBSession session, Dimension dimension)
		{
			this.SecureDelegator.LoadValuesForDimension(_credentials, session, dimension);
		}

        public override void LoadDashboardViewDefinitions()
        {
            this.SecureDelegator.LoadDashboardViewDefinitions(_credentials);
        }
        
		/// <summary>The Init method stores the SecurityCredentials object passed in as the
		/// initialization data. It is exceuted by the DashboardFactory when the instance is being created.</summary>
        public override void OnInit(object initData)
        {
            // A null initData is accepted and leaves the instance refusing every call. A non-null
            // value of another type throws InvalidCastException.
            _credentials = (SecurityCredentials)initData;
        }
        
		/// <summary>The Reinit method passes the reinitialization command on to the secure delegator, if there is one.</summary>
		public override void OnReinit(object initData)
        {
            if(this.SecureDelegator != null)
            {
                this.SecureDelegator.OnReinit(initData);
            }
        }
        
        public override void OnDispose()
        {
            // Dispose nulls the delegator. After that, every forwarding method throws
            // NullReferenceException because none of them checks for null.
            this.Dispose();
        }
        
		/// <summary>The Register method passes the register command on to the secure delegator. If
		/// there is no secure delegator, this command does nothing.</summary>
        public override void OnRegister()
        {
            if(this.SecureDelegator != null)
            {
                this.SecureDelegator.OnRegister();
            }
        }
        
		/// <summary>Holds whether the next failure to release the secure delegator is logged.</summary>
        private static bool _logOnReleaseError= true;
        /// <summary>
        /// The flag is static, so it is shared by all instances. Only the first of a run of
        /// failures is logged, and a successful release re-arms it.
        /// </summary>
        public override void OnRelease()
        {
            try
            {
                // After Dispose, SecureDelegator is null. The resulting NullReferenceException is
                // caught below like any release failure.
                this.SecureDelegator.OnRelease();
                _logOnReleaseError = true;
            }
            catch(System.Exception e)
            {
                if(_logOnReleaseError)
                {
                    Log.Warn(Dashboard.ServiceLoggingCategory, "Problems releasing Secure Delegator. Details: " + e.Message);
                    _logOnReleaseError = false;
                }
            }
        }
        
		/// <summary>Holds whether the next failure to dispose the secure delegator is logged.</summary>
        private static bool _logOnDisposeError = true;
        /// <summary>
        /// This method swallows every exception from the delegator. Calling it twice is harmless
        /// because the second call finds the delegator null.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if(this.SecureDelegator != null)
                {
                    this.SecureDelegator.OnDispose();
                    // The flag is only re-armed when a delegator was actually disposed.
                    _logOnDisposeError = true;
                }
            }
            catch(System.Exception e)
            {
                if(_logOnDisposeError)
                {
                    Log.Warn(Dashboard.ServiceLoggingCategory, "Problems disposing Secure Delegator. Details: " + e.Message);
                    _logOnDisposeError = false;
                }
            }
            finally
            {
                // These fields are cleared in finally, so a delegator whose OnDispose throws is
                // still dropped along with the credentials and observer.
                this.SecureDelegator = null;
                _credentials = null;
                _observer = null;
            }
        }
        
        public override InstanceInformation GetInstanceInformation()
        {
            // This throws NullReferenceException once the instance has been disposed.
            return this.SecureDelegator.GetInstanceInformation();
        }

#region Overide
        public override AbstractDashboardObserver Observer
        {
            get { return _observer; }
            set { _observer = value; }
        }        
#endregion
    }
}
