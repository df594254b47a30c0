using _3S.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>The system interface of the DP master configuration controller.</summary>
    public interface IProfibusConfigController
    {
        /// <summary>The DP masters of the primary project.</summary>
        IDeviceManagerBuffer MasterGuids { get; set; }
    }
}
