using System;

namespace TrackIt.Framework.Component
{
    /// <summary>Marks a business component.</summary>
    public interface IComponent
    {
    }

    /// <summary>The ways an instance of a component can be deployed.</summary>
    [Flags]
    public enum ComponentInstanceType
    {
        Local = 1,
        Remote = 2,
        Stateless = 4
    }

    /// <summary>What an instance of a component says of itself.</summary>
    public class InstanceInformation
    {
        private String _componentName;
        private ComponentInstanceType _instanceType;

        public InstanceInformation(String componentName, ComponentInstanceType instanceType)
        {
            _componentName = componentName;
            _instanceType = instanceType;
        }

        public String ComponentName { get { return _componentName; } }
        public ComponentInstanceType InstanceType { get { return _instanceType; } }
    }
}
