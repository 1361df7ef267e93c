/*
 * Defines the abstract Dashboard component: the data methods a concrete wrapper such as
 * DashboardLocal implements by passing each call on with its stored credentials, the lifecycle
 * hooks, and static access to logging and configuration. DashboardFactory reads
 * ConfigurationManager.DeploymentSpec to pick and create the concrete type. It then sets Host and
 * Port when they are given and calls OnInit with the caller's credentials before handing the
 * instance out. The static members are shared by every instance: the logging category,
 * configuration manager and default section are each built on first read and kept, while
 * Configuration and RemoteConfiguration are fetched again on each read.
 */
using System;
using System.Data;
using TrackIt.Framework.Component;
using TrackIt.Core.BOM.Common;
using TrackIt.Core.BOM;
using TrackIt.Core.BOM.Dashboard;
using TrackIt.Core.DataAccess;
using TrackIt.Core.Configuration;
using TrackIt.Utility.Common;
using TrackIt.Utility.CodeGeneration;
using TrackIt.Utility.Common.Logging;
using TrackIt.Utility.Common.Data;

namespace TrackIt.Business.Dashboard
{
	/// <summary>
	/// Abstract class for Dashboard wrappers. This class holds the
	/// signature for all the methods that a Dashboard Wrapper must
	/// implement.
	/// </summary>
    [ComponentType("Component")]
    [ComponentName("Dashboard")]
    public abstract class Dashboard : IComponent
    {
		/// <summary>
		/// Built by ServiceLoggingCategory on first read; DashboardFactory and DashboardLocal both
		/// log through it.
		/// </summary>
		private static LoggingCategory _serviceLoggingCategory = null; /// The logging category for the Dashboard Wrapper.

		/// <summary>
		/// Built by ConfigurationManager on first read; DashboardFactory reads its DeploymentSpec
		/// to find the implementation and observer classes.
		/// </summary>
		private static DashboardConfigurationManager _configurationManager; /// The Configuration Manager for the Dashboard.

		/// <summary>
		/// Filled by ConfigurationDefault on first read and then returned as is.
		/// </summary>
		private static ConfigurationSection _componentConfigurationDefault; /// The configuration for this component.

#region API
		/// <summary>
		/// In DashboardLocal each data method passes its stored credentials to the secure
		/// delegator. The delegator throws DashboardException with
		/// ClientCredentialsMustBePassedToThisComponent when OnInit stored none.
		/// </summary>
		[ComponentMethodType("visible")]
		public abstract DataSet GetChartDataSet(DBSession session, Chart chart);

		/// <summary>
		/// Takes the time slice, time dimension, table and query as strings rather than a Chart
		/// object.
		/// </summary>
		[ComponentMethodType("visible")]
		public abstract DataSet GetChartDataSet(DBSession session, string timeSlice, string timeDimension, string tableName, string query);
		
        [ComponentMethodType("visible")]
        public abstract DataSet GetAnalysisDataSet(DBSession session, Analysis analysis);

        [ComponentMethodType("visible")]
        public abstract DataSet GetDrillAcrossDataSet(DBSession session, String tableName, String primaryKey, IdCollection ids);

        [ComponentMethodType("visible")]
        public abstract GridViewCollection GetChartViews(DBSession session, int technicianId);

        [ComponentMethodType("visible")]
        public abstract GridView GetChartView(DBSession session, int id);

        [ComponentMethodType("visible")]
        public abstract DashboardViewDefinition GetDashboardViewDefinition(String dashboardViewName);

        [ComponentMethodType("visible")]
        public abstract TimeSliceCollection GetTimeSlices();

		/// <summary>
		/// The threshold is passed through unchanged to the concrete instance.
		/// </summary>
		[ComponentMethodType("visible")]
		public abstract void RecalcDataMart(DBSession session, int recalcThresholdInMinutes);
		
		[ComponentMethodType("visible")]
        public abstract void LoadValuesForDimension(DBSession session, Dimension dimension);
		
        /// <summary>
        /// The secure delegator's OnReinit also reaches the concrete LoadDashboardViewDefinitions,
        /// without a credential check.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract void LoadDashboardViewDefinitions();

		public abstract void OnDispose();

        /// <summary>
        /// DashboardFactory passes the caller's credentials here; DashboardLocal casts initData to
        /// SecurityCredentials, so an object of another type throws InvalidCastException.
        /// </summary>
        public abstract void OnInit(object initData);
    
		public abstract void OnReinit(object initData);
	
		public abstract void OnRegister();

		public abstract void OnRelease();
    
        public abstract InstanceInformation GetInstanceInformation();
    
        /// <summary>
        /// In DashboardLocal, OnDispose calls this, and it clears the delegator, credentials and
        /// observer whether or not the delegator's OnDispose throws.
        /// </summary>
        public abstract void Dispose();
#endregion


#region Members
        public static LoggingCategory ServiceLoggingCategory
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Created on first read; later reads return the same category.
                if (_serviceLoggingCategory == null)
                {
                    _serviceLoggingCategory = new LoggingCategory("Dashboard");
                }
                return _serviceLoggingCategory;
            }
        }
#endregion
 
#region Configuration
        public static DashboardConfigurationManager ConfigurationManager
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                if (_configurationManager == null)
                {
                    _configurationManager = new DashboardConfigurationManager();
                }
                return _configurationManager;
            }
        }

        public static ConfigurationSection Configuration
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Fetched again on every read, unlike ConfigurationDefault, which is cached.
                return RampComponentConfiguration.GetComponentConfiguration("TrackIt.Business.Dashboard");
            }
        }

        public static ConfigurationSection RemoteConfiguration
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return RampComponentConfiguration.GetComponentRemoteConfiguration("TrackIt.Business.Dashboard");
            }
        }

        public static ConfigurationSection ConfigurationDefault
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Cached after the first read, so a later SaveConfiguration does not change what
                // this returns.
                if (_componentConfigurationDefault == null)
                {
                    _componentConfigurationDefault = RampComponentConfiguration.GetComponentConfigurationDefault("TrackIt.Business.Dashboard");
                }
                return _componentConfigurationDefault;
            }
        }

        /// <summary>
        /// Uses the same component key as DashboardConfigurationManager.SaveConfiguration.
        /// </summary>
        public static void SaveConfiguration(ConfigurationSection componentConfiguration)
        {
            RampComponentConfiguration.SaveComponentConfiguration("TrackIt.Business.Dashboard", componentConfiguration);
        }

        public static void SaveRemoteConfiguration(ConfigurationSection componentConfiguration)
        {
            RampComponentConfiguration.SaveComponentRemoteConfiguration("TrackIt.Business.Dashboard", componentConfiguration);
        }
#endregion

#region Remote Properties
        /// <summary>
        /// DashboardFactory creates one observer of the configured class and gives that same object
        /// to every wrapper it creates afterwards.
        /// </summary>
        public abstract AbstractDashboardObserver Observer
        {
            get;
            set;
        }
        
        /// <summary>
        /// DashboardFactory sets Host only when it is not empty and Port only when it is above
        /// zero; DashboardLocal ignores both setters and reports "N/A" and -1.
        /// </summary>
        public abstract String Host { get; set; }
        
        public abstract int Port { get; set; }
#endregion
    }
}
