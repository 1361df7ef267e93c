/*
 * Checks that the factory builds a local dashboard from the shipped configuration, that
 * DashboardException keeps its message, code and cause through a serialization round trip, and
 * that the local and remote configuration are saved and read back apart from the defaults. The
 * configuration test writes shared settings and puts the defaults back in a finally block, so the
 * others still find "3".
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using TrackIt.Core.Configuration;
using TrackIt.Core.Credential;
using TrackIt.Framework.Component;
using Xunit;

// The tests that save the configuration must not run beside the others.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TrackIt.Business.Dashboard.Tests
{
    public class DashboardFactoryTests
    {
        [Fact]
        public void GetInstanceBuildsTheLocalDashboardOfTheShippedConfiguration()
        {
            // A host and port are passed, yet the shipped configuration still gives a local
            // instance.
            Dashboard dashboard = DashboardFactory.GetInstance(new SecurityCredentials(), "localhost", 8080);

            Assert.IsType<DashboardLocal>(dashboard);
            Assert.Equal(ComponentInstanceType.Local, dashboard.GetInstanceInformation().InstanceType);
            Assert.Equal("Dashboard", DashboardFactory.GetInstanceInformation().ComponentName);
        }

        [Fact]
        public void DashboardExceptionCarriesTheMessageOfItsCode()
        {
            Exception cause = new InvalidOperationException();
            DashboardException exception = new DashboardException(cause, DashboardErrorCode.NullOrEmptyArgument, "ids");

            // The text for the code takes the argument name "ids" in its placeholder.
            Assert.Equal("Argument ids cannot be null or empty.", exception.Message);
            Assert.Same(DashboardErrorCode.NullOrEmptyArgument, exception.ErrorCode);
            Assert.Same(cause, exception.InnerException);

            // GetObjectData fills the info, and reflection then calls the non-public
            // (SerializationInfo, StreamingContext) constructor, so the copy must rebuild the
            // message and the very same error code object.
            SerializationInfo info = new SerializationInfo(typeof(DashboardException), new FormatterConverter());
            exception.GetObjectData(info, new StreamingContext());
            object[] arguments = { info, new StreamingContext() };
            DashboardException copy = (DashboardException)Activator.CreateInstance(typeof(DashboardException), BindingFlags.NonPublic | BindingFlags.Instance, null, arguments, null);
            Assert.Equal(exception.Message, copy.Message);
            Assert.Same(DashboardErrorCode.NullOrEmptyArgument, copy.ErrorCode);
        }

        [Fact]
        public void SavedConfigurationIsReadBackAndTheDefaultsStay()
        {
            Assert.Equal("3", Dashboard.Configuration.GetSection("Other")["TopCount"]);
            try
            {
                // The local and the remote store each get their own value, 7 and 9, so a mix-up
                // between them would fail the asserts below.
                ConfigurationSection configuration = Dashboard.Configuration;
                configuration.GetSection("Other")["TopCount"] = "7";
                Dashboard.SaveConfiguration(configuration);
                ConfigurationSection remote = Dashboard.RemoteConfiguration;
                remote.GetSection("Other")["TopCount"] = "9";
                Dashboard.SaveRemoteConfiguration(remote);

                Assert.Equal("7", Dashboard.ConfigurationManager.OtherConfiguration["TopCount"]);
                Assert.Equal("9", Dashboard.RemoteConfiguration.GetSection("Other")["TopCount"]);
                Assert.Equal("3", Dashboard.ConfigurationDefault.GetSection("Other")["TopCount"]);
            }
            finally
            {
                // Both stores are rewritten from the defaults, which is why the check after the
                // block expects "3" again.
                Dashboard.ConfigurationManager.SaveConfiguration(Dashboard.ConfigurationDefault);
                Dashboard.SaveRemoteConfiguration(Dashboard.ConfigurationDefault);
            }
            Assert.Equal("3", Dashboard.Configuration.GetSection("Other")["TopCount"]);
        }
    }
}
