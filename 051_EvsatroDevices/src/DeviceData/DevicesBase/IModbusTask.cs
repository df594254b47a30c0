/*
 * Contract for a Modbus task backed by an ITaskObject. Name and ObjectId identify the task, Create
 * and Remove add or delete it, and ApplyModbusParameters applies parameters to it. The
 * suppressions keep the property name Object despite two naming-rule warnings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.TaskConfig;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface IModbusTask
    {
        string Name { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "This is the correct name for this property")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "TODO: Fix and remove this when possible.")]
        ITaskObject Object { get; }

        Guid ObjectId { get; }

        void ApplyModbusParameters();

        void Create();

        void Remove();
    }
}
