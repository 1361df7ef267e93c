using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using TrackIt.Framework.ErrorHandling;

namespace TrackIt.Core.Configuration
{
    /// <summary>
    /// One section of a configuration: an XML element whose attributes are
    /// its values and whose child elements are its sub-sections.
    /// </summary>
    public class ConfigurationSection
    {
        private XElement _element;

        public ConfigurationSection(XElement element) { _element = element; }

        public String Name { get { return _element.Name.LocalName; } }

        /// <summary>The value of the named setting, null when it is not set; setting null removes it.</summary>
        public String this[String name]
        {
            get
            {
                XAttribute attribute = _element.Attribute(name);
                return attribute == null ? null : attribute.Value;
            }
            set { _element.SetAttributeValue(name, value); }
        }

        /// <summary>The first sub-section of that name, null when there is none.</summary>
        public ConfigurationSection GetSection(String name)
        {
            XElement child = _element.Element(name);
            return child == null ? null : new ConfigurationSection(child);
        }

        /// <summary>The sub-sections, in order.</summary>
        public List<ConfigurationSection> Sections
        {
            get
            {
                List<ConfigurationSection> sections = new List<ConfigurationSection>();
                foreach (XElement child in _element.Elements()) sections.Add(new ConfigurationSection(child));
                return sections;
            }
        }

        internal XElement Element { get { return _element; } }
    }

    /// <summary>
    /// Reads and saves the configuration of each component as XML files in the
    /// folder of the assembly: &lt;component&gt;.config, &lt;component&gt;.remote.config and
    /// the shipped defaults, &lt;component&gt;.default.config, read until one is saved.
    /// </summary>
    public static class RampComponentConfiguration
    {
        public static ConfigurationSection GetComponentConfiguration(String component)
        {
            return Read(component, ".config");
        }

        public static ConfigurationSection GetComponentRemoteConfiguration(String component)
        {
            return Read(component, ".remote.config");
        }

        public static ConfigurationSection GetComponentConfigurationDefault(String component)
        {
            return Read(component, ".default.config");
        }

        public static void SaveComponentConfiguration(String component, ConfigurationSection section)
        {
            new XDocument(new XElement(section.Element)).Save(PathOf(component, ".config"));
        }

        public static void SaveComponentRemoteConfiguration(String component, ConfigurationSection section)
        {
            new XDocument(new XElement(section.Element)).Save(PathOf(component, ".remote.config"));
        }

        /// <summary>A value of a section of the component's configuration, null when it is not set.</summary>
        internal static String GetSetting(String component, String sectionName, String name)
        {
            ConfigurationSection section = GetComponentConfiguration(component).GetSection(sectionName);
            return section == null ? null : section[name];
        }

        private static String PathOf(String component, String extension)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(RampComponentConfiguration).Assembly.Location), component + extension);
        }

        private static ConfigurationSection Read(String component, String extension)
        {
            String path = PathOf(component, extension);
            if (!File.Exists(path)) path = PathOf(component, ".default.config");
            try
            {
                return new ConfigurationSection(XDocument.Load(path).Root);
            }
            catch (Exception e)
            {
                throw new ConfigurationException(e, ConfigurationErrorCode.ConfigurationBoostrapError, path);
            }
        }
    }

    /// <summary>The Deployment section of a component's configuration.</summary>
    public class ComponentDeploymentSpec
    {
        private String _component;

        public ComponentDeploymentSpec(String component) { _component = component; }

        public String ImplementationClass { get { return RampComponentConfiguration.GetSetting(_component, "Deployment", "ImplementationClass"); } }
        public String ObserverClass { get { return RampComponentConfiguration.GetSetting(_component, "Deployment", "ObserverClass"); } }
    }

    /// <summary>The Other section of a component's configuration: its named settings.</summary>
    public class OtherComponentConfiguration
    {
        private String _component;

        public OtherComponentConfiguration(String component) { _component = component; }

        /// <summary>The value of the named setting, null when it is not set.</summary>
        public String this[String name]
        {
            get { return RampComponentConfiguration.GetSetting(_component, "Other", name); }
        }
    }

    /// <summary>The error codes of the configuration.</summary>
    public sealed class ConfigurationErrorCode : ErrorCode
    {
        private ConfigurationErrorCode(String code) : base(code) {}

        [DefaultErrorMessage("Error reading the configuration: {0}")]
        public static readonly ConfigurationErrorCode ConfigurationBoostrapError = new ConfigurationErrorCode("Core.Configuration.001");
    }

    /// <summary>An error of the configuration.</summary>
    [Serializable()]
    public class ConfigurationException : BaseException
    {
        public ConfigurationException(ErrorCode code, params object[] parameters) : base(code, parameters)
        {
        }

        public ConfigurationException(Exception wrappedException, ErrorCode code, params object[] parameters) : base(wrappedException, code, parameters)
        {
        }
    }
}
