using System;
using TrackIt.Framework.Component;
using TrackIt.Core.BOM;
using TrackIt.Core.BOM.Common;
using TrackIt.Core.BOM.Dashboard;
using TrackIt.Core.DataAccess;
using TrackIt.Core.Credential;
using TrackIt.Core.Configuration;
using TrackIt.Utility.CodeGeneration;
using TrackIt.Utility.Common;
using TrackIt.Utility.Common.Logging;
using TrackIt.Utility.Common.Data;
using TrackIt.Framework.ErrorHandling;

namespace TrackIt.Business.Dashboard
{
	/// <summary>
	/// Utility class for Dashboard wrapper. This class holds methods
	/// that are used to create instances of the Dashboard class. 
	/// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    public static class DashboardFactory
    {
		/// <summary>
		/// Guards the one-time loading of types in GetInstance.
		/// </summary>
		private static bool _isInitialized = false;				/// Holds whether the Wrapper Factory has been initialized.
        private static string _wrapperImplementationClass;		/// Holds the class name of the wrapper implementation.
        private static Type _wrapperImplementationClassType = null;	/// Holds the wrapper type, so that it is not necessary to load it for every call of GetInstance.

        /// <summary>
        /// A single observer instance, created on first need and shared by every wrapper this
        /// factory creates.
        /// </summary>
        private static AbstractDashboardObserver _observer = null;/// Holds an instance of an Observer used for remote instances of the component.
        private static string _observerClass;					/// Holds the fully-qualified name of the Observer class.
        private static Type _observerClassType = null;			/// Holds the observer type so that the observer instance can be created in each GetInstance call. 

        private static AbstractDashboardObserver Observer
        {
            get { return _observer; }
            set { _observer = value; }
        }

        private static void InitializeDeploymentInformation()
        {
            _wrapperImplementationClass = Dashboard.ConfigurationManager.DeploymentSpec.ImplementationClass;
            _observerClass = Dashboard.ConfigurationManager.DeploymentSpec.ObserverClass;
        }

		/// <summary>
		/// Creates a full instance just to read its information, passing null credentials to its
		/// OnInit.
		/// </summary>
		public static InstanceInformation GetInstanceInformation()
		{
			return GetInstance(null).GetInstanceInformation();
		}

		/// <summary>
		/// Creates an instance of the component.
		/// </summary>
		/// <param name="credentials">Security credentials.</param>
		/// <returns>Dashboard instance.</returns>
        public static Dashboard GetInstance(SecurityCredentials credentials)
        {
            // No host or port is given, so the implementation's own Host and Port are left
            // unchanged.
            return GetInstance(ComponentInstanceType.Remote | ComponentInstanceType.Stateless, credentials, null, 0);
        }

		/// <summary>
		/// Gets a remote instance of the component.
		/// </summary>
		/// <param name="credentials">Security credentials.</param>
		/// <param name="host">Remote hostname.</param>
		/// <param name="port">Remote port.</param>
		/// <returns>Dashboard instance.</returns>
        public static Dashboard GetInstance(SecurityCredentials credentials, string host, int port)
        {
            return GetInstance(ComponentInstanceType.Remote | ComponentInstanceType.Stateless, credentials, host, port);
        }

		/// <summary>
		/// Creates a new instance of the appropriate class used to call
		/// the concrete instance of the Dashboard Component. 
		/// </summary>
		/// <param name="requestedInstanceType">The component instance type.</param>
		/// <param name="credentials">Security credentials for the component.</param>
		/// <param name="host">Remote hostname (if remote instance is Requested).</param>
		/// <param name="port">Remote port (if remote instance is Requested).</param>
		/// <exception cref="DashboardException">If an error occours creating or initializing the instance, coded as ErrorCode.ComponentInitializationError</exception>
		/// <exception cref="ConfigurationException">If an error occours while reading the configuration information, coded as ErrorCode.ConfigurationBoostrapError</exception> 
		/// <returns>Dashboard instance.</returns>
		private static Dashboard GetInstance(ComponentInstanceType requestedInstanceType, SecurityCredentials credentials, string host, int port)
        {
			try
			{
				// Double-checked: the lock is taken only until initialization completes, and the
				// inner check stops a waiting thread from repeating it.
				if(!_isInitialized)
				{
					lock(FactoryInitializationLock)
					{
						if(!_isInitialized)
						{
							InitializeDeploymentInformation();
							String instanceTypeString;

							if(ValueUtility.IsEmptyOrNullString(_wrapperImplementationClass))
							{throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Implementation class not specified in configuration.");}
							instanceTypeString = ComponentInstanceType.Local.ToString();
							
							Stopwatch loggingSession = Log.TraceIn(Dashboard.ServiceLoggingCategory);
							string[] assemblyType = _wrapperImplementationClass.Split(',');
							// Keeps the namespace and the first assembly segment and swaps the
							// class name. For example, "A.B.Impl, Asm, Version=1" becomes
							// "A.B.DashboardLocal, Asm". A value with no comma or no dot throws
							// here and surfaces as ComponentInitializationError.
							string implementationClass = assemblyType[0].Substring(0, assemblyType[0].LastIndexOf(".")) +
	                            ".Dashboard" + instanceTypeString + "," + assemblyType[1];

							// Type.GetType returns null when the type cannot be found rather than
							// throwing, so null is checked explicitly.
							_wrapperImplementationClassType = Type.GetType(implementationClass);
							if(_wrapperImplementationClassType == null)
							{throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Cannot load type: " + implementationClass);}

							// The observer is optional; an empty ObserverClass leaves
							// _observerClassType null, and wrappers get no observer.
							if(ValueUtility.IsNotEmptyOrNullString(_observerClass))
							{
								_observerClassType = Type.GetType(_observerClass);
								if(_observerClassType == null)
								{throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Cannot load type: " + _observerClass);}
							}

							Log.TraceOut(Dashboard.ServiceLoggingCategory, loggingSession);
							// Set last, so an exception anywhere above leaves the factory
							// uninitialized and the next call tries again.
							_isInitialized = true;
						}
					}
				}

				Dashboard wrapper = null;
				if(_wrapperImplementationClassType != null)
				{
					// A new wrapper on every call. Host and Port are applied before OnInit so that
					// initialization sees them.
					wrapper = (Dashboard)Activator.CreateInstance(_wrapperImplementationClassType);
					if(ValueUtility.IsNotEmptyOrNullString(host)) {wrapper.Host = host;}
					if(port > 0) {wrapper.Port = port;}
					wrapper.OnInit(credentials);

					if(_observerClassType != null)
					{
						// Created once, on the first call that needs it, then reused for later
						// wrappers.
						if(Observer == null){Observer = (AbstractDashboardObserver)Activator.CreateInstance(_observerClassType);}
						wrapper.Observer = Observer;
					}
				}

				return wrapper;
			}

#region Exception Handling
			catch(BaseException) {throw;}
			catch(Exception genericException)
			{
				// Exceptions already derived from BaseException were rethrown unchanged above;
				// only other exceptions reach here to be logged and wrapped.
				Log.Error(Dashboard.ServiceLoggingCategory, genericException);
				throw new DashboardException(genericException, ErrorCode.ComponentInitializationError);
			}
#endregion
        }
        #region Lock Object
        /// <summary>
        /// Static, so every caller of GetInstance shares the same lock.
        /// </summary>
        private static Object FactoryInitializationLock = new Object();
        #endregion



    }
}
