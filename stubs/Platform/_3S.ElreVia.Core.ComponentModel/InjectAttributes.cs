// Stand-in for the host platform: the attributes that tell the component model what to inject into a provider property.
using System;

namespace _3S.ElreVia.Core.ComponentModel
{
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class InjectAttribute : Attribute
    {
        public bool Shared { get; set; }

        public bool Optional { get; set; }
    }

    /// <summary>The one class implementing the provider's type (a system instance if there is one).</summary>
    public sealed class InjectSingleInstanceAttribute : InjectAttribute
    {
    }

    /// <summary>The class registered under this type GUID.</summary>
    public sealed class InjectSpecificInstanceAttribute : InjectAttribute
    {
        public InjectSpecificInstanceAttribute(string typeGuid)
        {
            TypeGuid = new Guid(typeGuid);
        }

        public Guid TypeGuid { get; }
    }

    /// <summary>Every class implementing the provider's type.</summary>
    public sealed class InjectMultipleInstancesAttribute : InjectAttribute
    {
    }

    /// <summary>Any class implementing the provider's type, chosen by GUID when created.</summary>
    public sealed class InjectAnyInstanceAttribute : InjectAttribute
    {
    }

    /// <summary>The type registered under this type GUID, without an instance.</summary>
    public sealed class InjectSpecificTypeInformationAttribute : InjectAttribute
    {
        public InjectSpecificTypeInformationAttribute(string typeGuid)
        {
            TypeGuid = new Guid(typeGuid);
        }

        public Guid TypeGuid { get; }
    }

    /// <summary>The frame's main window.</summary>
    public sealed class InjectFrameFormAttribute : InjectAttribute
    {
    }

    /// <summary>The active profile.</summary>
    public sealed class InjectActiveProfileAttribute : InjectAttribute
    {
    }
}
