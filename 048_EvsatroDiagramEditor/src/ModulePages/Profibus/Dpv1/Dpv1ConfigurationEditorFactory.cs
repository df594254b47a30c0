/*
 * Chooses the DPV1 configuration editor for IO modules whose identification matches one of four
 * device ids. GetMatch returns 1000 on a match and -1 otherwise, and Create returns a new editor
 * each time.
 */
namespace Evsatro.DiagramEditor.ModulePages.Profibus.Dpv1
{
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.DeviceObject;

    using CodeObject;

    using CommunityToolkit.Diagnostics;

    using Evsatro.Devices;

    /// <summary>
    /// Dpv1ConfigurationEditorFactory.
    /// </summary>
    [TypeGuid("{4B9A023A-4A1A-4D1C-B2B4-FFB1064D67BA}")]
    public sealed class Dpv1ConfigurationEditorFactory : IDeviceEditorFactory
    {
        #region IDeviceEditorFactory Members

        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            return new Dpv1ConfigurationEditor();
        }

        public int GetMatch(IDeviceObject deviceObject)
        {
            // A null device object throws here as an argument error instead of failing later
            // inside IsDevice.
            Guard.IsNotNull(deviceObject, nameof(deviceObject));

            // The device class must be IoModule, and the id must be one of the two literal ids or
            // ProfibusHelper's NX5110 and NX5210 ids.
            if (!Devicer.IsDevice(deviceObject.DeviceIdentification, DeviceClass.IoModule, "0BAF 5064", "0BB0 5065", ProfibusHelper.NX5110DeviceId, ProfibusHelper.NX5210DeviceId))
                return -1;

            return 1000;
        }
        #endregion
    }
}
