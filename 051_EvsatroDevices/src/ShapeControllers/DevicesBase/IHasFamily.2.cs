using System;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Represents an interface for equipment with family.
    /// </summary>
    public interface IHasFamily
    {
        /// <summary>
        /// Gets the equipment family.
        /// </summary>
        /// <value>The equipment family.</value>
        Guid Family { get; }
    }
}
