// Stand-in for the host platform: a device object that tells which of its tree's data elements the
// tasks of its I/O application use (the host works them out with the I/O configuration).
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceObject10 : IDeviceObject9
    {
        List<IIOTaskUsage> GetTaskMappings(Guid ioApplication);
    }

    /// <summary>A data element a task of the I/O application reads or writes.</summary>
    public interface IIOTaskUsage
    {
        IDataElement DataElement { get; }
    }
}
