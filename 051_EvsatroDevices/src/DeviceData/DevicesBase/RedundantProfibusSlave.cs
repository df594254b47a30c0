namespace Evsatro.Devices.DeviceData.DevicesBase
{
  using _3S.ElreVia.Core.Device;
  using CodeObject;
  using System.Linq;

  /// <summary>
  /// PROFIBUS Slave informations for handling redundancy devices in the PROFIBUS Master.
  /// </summary>
  public class RedundantProfibusSlave
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RedundantProfibusSlave"/> class.
    /// </summary>
    /// <param name="profibusSlaveDevIdent">The PROFIBUS Slave device identification.</param>
    /// <param name="moduleIdentification">The module identification.</param>
    public RedundantProfibusSlave(IDeviceIdentification profibusSlaveDevIdent, IModuleIdentification moduleIdentification)
    {
      this.ProfibusSlaveIdentification = profibusSlaveDevIdent;
      // The virtual module info is set only here, once; the properties have private setters.
      this.GetVirtualModuleInformation(moduleIdentification);
    }

    /// <summary>
    /// Gets the virtual module identifier of the slave.
    /// </summary>
    /// <value>
    /// The virtual module identifier.
    /// </value>
    public string VirtualModuleId { get; private set; }

    /// <summary>
    /// Gets the name of the virtual module of the slave.
    /// </summary>
    /// <value>
    /// The name of the virtual module.
    /// </value>
    public string VirtualModuleName { get; private set; }

    private IDeviceIdentification ProfibusSlaveIdentification { get; }

    private IModuleIdentification ModuleIdentification { get; set; }

    /// <summary>
    /// Determines whether the slave has a virtual module.
    /// </summary>
    /// <returns><c>true</c> if the the slave has a virtual module.</returns>
    public bool HasVirtualModule()
    {
      // True only when the module id matched an accepted id for a recognised slave type.
      return this.ModuleIdentification != null;
    }

    private bool IsNX5210()
    {
      return Devicer.IsDevice(this.ProfibusSlaveIdentification, 33, ProfibusHelper.NX5210DeviceId);
    }

    private bool IsPO5065()
    {
      return Devicer.IsDevice(this.ProfibusSlaveIdentification, 33, "0BB0 5065");
    }

    private void GetVirtualModuleInformation(IModuleIdentification moduleIdentification)
    { 
      // A slave that is neither type leaves VirtualModuleName, VirtualModuleId and the module
      // identification null.
      if (this.IsNX5210())
      {
        this.SetNX5210VirtualModuleInfo(moduleIdentification);
        return;
      }

      if (this.IsPO5065())
      {
        this.SetPO5065VirtualModuleInfo(moduleIdentification);
        return;
      }
    }
    
    private bool IsNX9900(string moduleId)
    {
      return moduleId == "251";
    }

    private void SetNX5210VirtualModuleInfo(IModuleIdentification moduleIdentification)
    {
      // The name is set even when the module id does not match, so VirtualModuleName can be set
      // while HasVirtualModule returns false.
      this.VirtualModuleName = "NX9900";

      // A null module identification gives a null id, which never equals "251", so the id stays
      // null.
      if (this.IsNX9900(moduleIdentification?.ModuleId))
      {
        this.ModuleIdentification = moduleIdentification;
        this.VirtualModuleId = moduleIdentification.ModuleId;
      }
    }

    private void SetPO5065VirtualModuleInfo(IModuleIdentification moduleIdentification)
    {
      this.VirtualModuleName = "PO9100";

      // Only module ids in the PO5065/PO9100 list are accepted; any other id leaves the module
      // identification null.
      if (ProfibusHelper.PO5065PO9100ModuleIds.Contains(moduleIdentification?.ModuleId))
      {
        this.ModuleIdentification = moduleIdentification;
        this.VirtualModuleId = moduleIdentification.ModuleId;
      }
    }
  }
}
