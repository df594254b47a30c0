// Stand-in for the host platform: the provider interfaces the component model injects.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.ComponentModel
{
    public interface ISharedSingleInstanceProvider<T>
    {
        T Value { get; }
    }

    public interface ISingleInstanceProvider<T>
    {
        T Create();
    }

    public interface ISharedMultipleInstancesProvider<T>
    {
        IEnumerable<T> Value { get; }

        IEnumerable<Guid> TypeGuids { get; }
    }

    public interface IMultipleInstancesProvider<T>
    {
        IEnumerable<T> Create();

        IEnumerable<Guid> TypeGuids { get; }
    }

    public interface IAnyInstanceProvider<T>
    {
        T TryCreate(Guid typeGuid);

        IEnumerable<Guid> TypeGuids { get; }
    }

    public interface ISpecificTypeInformation
    {
        Guid TypeGuid { get; }

        Type Type { get; }
    }
}
