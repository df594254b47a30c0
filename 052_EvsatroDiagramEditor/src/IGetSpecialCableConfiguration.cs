namespace Evsatro.DiagramEditor
{
    using System;
    using global::_3S.ElreVia.Core.Objects;
    using global::_3S.ElreVia.DeviceObject;

    /// <summary>
    /// Decides whether an I/O module needs a special cable when plugged into an I/O expansion.
    /// </summary>
    public interface IGetSpecialCableConfiguration
    {
        /// <summary>
        ///     Checks if the class can handle the target device.
        /// </summary>
        /// <param name="moduleObject">The module which is plugged-in the IO-EXPANSIN CMP/HT.</param>
        /// <returns>True if the IO module must have a special cable to plug-in the cmp/HT device.</returns>
        bool Match(IMetaObject moduleObject);

        /// <summary>
        ///     The type of cable that is needed by an Io module to be plugged-in in a IO-Expansion CMP or HT device.
        /// </summary>
        /// <returns>Type of the cable class.</returns>
        Type GetConfiguratedCable(IDeviceObject moduleDevice);
    }
}
