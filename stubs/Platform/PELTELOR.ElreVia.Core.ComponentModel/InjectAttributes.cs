// Stand-in for the host platform: the attributes that tell the component model what to inject.
using System;

namespace PELTELOR.ElreVia.Core.ComponentModel
{
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class InjectAttribute : Attribute
    {
        public bool Shared { get; set; }

        public bool Optional { get; set; }
    }

    /// <summary>The one instance of the property's type.</summary>
    public sealed class InjectSingleInstanceAttribute : InjectAttribute
    {
    }

    /// <summary>The instance of the class registered under the type GUID.</summary>
    public sealed class InjectSpecificInstanceAttribute : InjectAttribute
    {
        public InjectSpecificInstanceAttribute(string stTypeGuid)
        {
            TypeGuid = new Guid(stTypeGuid);
        }

        public Guid TypeGuid { get; }
    }

    /// <summary>An instance of each class of the property's type.</summary>
    public sealed class InjectMultipleInstancesAttribute : InjectAttribute
    {
    }

    public sealed class InjectFrameFormAttribute : InjectAttribute
    {
    }

    /// <summary>The instance of any registered class of the property's type, chosen by type GUID when asked.</summary>
    public sealed class InjectAnyInstanceAttribute : InjectAttribute
    {
    }

    /// <summary>The profile the program runs with.</summary>
    public sealed class InjectActiveProfileAttribute : InjectAttribute
    {
    }

    /// <summary>The type registered under the type GUID, without an instance.</summary>
    public sealed class InjectSpecificTypeInformationAttribute : InjectAttribute
    {
        public InjectSpecificTypeInformationAttribute(string stTypeGuid)
        {
            TypeGuid = new Guid(stTypeGuid);
        }

        public Guid TypeGuid { get; }
    }
}
