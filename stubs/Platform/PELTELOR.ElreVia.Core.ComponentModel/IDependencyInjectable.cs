// Stand-in for the host platform: an object whose provider properties the component model fills, and the providers.
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Core.ComponentModel
{
    public interface IDependencyInjectable
    {
        void InjectionComplete();
    }

    /// <summary>One instance shared by all who ask.</summary>
    public interface ISharedSingleInstanceProvider<T>
    {
        T Value { get; }
    }

    /// <summary>A new instance on each call.</summary>
    public interface ISingleInstanceProvider<T>
    {
        T Create();
    }

    public interface ISharedMultipleInstancesProvider<T>
    {
        IEnumerable<T> Values { get; }
    }

    /// <summary>The frame's main window, once there is one.</summary>
    public interface IWinFormWrapperProxy
    {
        Views.IWinFormWrapper FrameForm { get; }
    }

    /// <summary>A new instance of the class registered under the type GUID, if it has the provider's type; else null.</summary>
    public interface IAnyInstanceProvider<T>
    {
        T TryCreate(System.Guid typeGuid);
    }

    /// <summary>The profile the program runs with.</summary>
    public interface IProfileInformation
    {
        string ProfileName { get; }
    }

    /// <summary>A new instance of each registered class of the provider's type, on each call.</summary>
    public interface IMultipleInstancesProvider<T>
    {
        IEnumerable<T> Create();
    }

    /// <summary>The type registered under a type GUID, without an instance.</summary>
    public interface ISpecificTypeInformation
    {
        System.Guid TypeGuid { get; }

        System.Type Type { get; }
    }
}
