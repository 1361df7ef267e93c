/*
 * Gives the Dashboard component its deployment spec and other configuration, both keyed by the
 * component name. Each is created once on first read and then kept by the manager. The
 * constructors are internal, so code outside the assembly reaches the manager through
 * Dashboard.ConfigurationManager.
 */
using TrackIt.Core.Configuration;

namespace TrackIt.Business.Dashboard
{
    [System.Diagnostics.DebuggerNonUserCode()]
    public class OtherDashboardConfiguration : OtherComponentConfiguration
    {
        internal OtherDashboardConfiguration()
            : base("TrackIt.Business.Dashboard")
        {
        }
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    public class DashboardConfigurationManager
    {
        internal DashboardConfigurationManager()
        {
        }

        private ComponentDeploymentSpec _componentDeploymentSpec;
        public virtual ComponentDeploymentSpec DeploymentSpec
        {
            get
            {
                if (_componentDeploymentSpec == null)
                {
                    // DashboardFactory reads ImplementationClass and ObserverClass from this spec
                    // once, during its first GetInstance call.
                    _componentDeploymentSpec = new ComponentDeploymentSpec("TrackIt.Business.Dashboard");
                }
                return _componentDeploymentSpec;
            }
        }

        private OtherDashboardConfiguration _otherDashboardConfiguration;
        public virtual OtherDashboardConfiguration OtherConfiguration
        {
            get
            {
                if (_otherDashboardConfiguration == null)
                {
                    _otherDashboardConfiguration = new OtherDashboardConfiguration();
                }
                return _otherDashboardConfiguration;
            }
        }

        /// <summary>
        /// Writes under the same key as the static Dashboard.SaveConfiguration.
        /// </summary>
        public void SaveConfiguration(ConfigurationSection componentRootSection)
        {
            RampComponentConfiguration.SaveComponentConfiguration("TrackIt.Business.Dashboard", componentRootSection);
        }
    }
}
