using System;
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.TaskConfig;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// ModbusTask Data.
    /// </summary>
    public interface IModbusTask
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets the object id.
        /// </summary>
        /// <value>The object id.</value>
        Guid ObjectId { get; }

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <value>The object.</value>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "This is the correct name for this property")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "TODO: Fix and remove this when possible.")]
        ITaskObject Object { get; }

        /// <summary>
        /// Applies the modbus parameters.
        /// </summary>
        void ApplyModbusParameters();

        /// <summary>
        /// Creates the Modbus task.
        /// </summary>
        void Create();

        /// <summary>
        /// Removes this instance.
        /// </summary>
        void Remove();
    }
}
