namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
  using System;
  using System.CodeDom;
  using System.Diagnostics.CodeAnalysis;
  using System.Net;
  using System.Xml.Serialization;
  using _3S.ElreVia.DeviceObject;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.VarDeclObject;
  using CodeBase.Helper;
  using CodeObject;
  using Evsatro.DiagramEditor.Verifications;
  using Evsatro.Devices.DeviceData.DevicesBase;
  using Evsatro.Resources;
  using Evsatro.Utilities;
  using Evsatro.Utilities.IecVar;
  using Evsatro.Devices.Configurations.Helpers;

  /// <summary>
  /// Entity data for Modbus TCP Client.
  /// </summary>
  [Serializable]
  public class ModbusTcpClientData : ModbusDataBase
  {
    /// <summary>
    /// Instantiates a new <see cref="ModbusTcpClientData"/> object.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = 
 "TODO: Fix and remove this when possible.")]
    public ModbusTcpClientData()
      : base("1026 F002")
    {
    }

    /// <summary>
    /// Instantiates a new <see cref="ModbusTcpClientData"/> object for 
    /// specified unique identifier of device and configuration.
    /// </summary>
    /// <param name="uniqueId">Unique device identifier.</param>
    /// <param name="configuration">Configuration for device.</param>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = 
 "TODO: Fix and remove this when possible.")]
    public ModbusTcpClientData(Guid uniqueId, Configuration configuration)
      : base(uniqueId, configuration, "1026 F002")
    {
    }

    /// <summary>
    /// Instantiates a new <see cref="ModbusTcpClientData"/> object for 
    /// specified original device.
    /// </summary>
    /// <param name="device">The original device.</param>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = 
 "TODO: Fix and remove this when possible.")]
    public ModbusTcpClientData(IDeviceObject device)
      : base(device, "1026 F002")
    {
    }

    /// <summary>
    /// Gets a value indicting whether the communication parameters are 
    /// serial or not; <c>false</c> for TCP devices and <c>true</c> for 
    /// RS-232, RS-422 or RS-485 devices.
    /// </summary>
    [XmlIgnore]
    protected override bool IsSerial
    {
      // A TCP client, so its communication parameters are never handled as serial, whatever the
      // configuration holds.
      get { return false; }
    }

    #region DeviceData members

    /// <summary>
    /// Returns the variable declaration of the input and output parameters. 
    /// </summary>
    /// <returns>A new instance of <see cref="IVarDeclaration"/>.</returns>
    public override IVarDeclaration GetVarDeclaration()
    {
      // Looks up the connector whose module type equals the device's own identification type, so
      // the declaration covers only that connector's parameters.
      IDeviceObject original = this.DeviceObject;
      IConnector connector = ParameterHelper.GetConnector(original, 
 original.DeviceIdentification.Type);
      return this.GetVarDeclaration(connector);
    }

    /// <summary>
    /// Verifies this device.
    /// </summary>
    /// <param name="verifier">The verifier.</param>
    /// <param name="afterCompile">
    /// Set to <c>true</c> if this is a verification that comes after 
    /// compilation.
    /// </param>
    public override void Verify(IVerifier verifier, bool afterCompile)
    {
      // Only the checks made before compilation apply; after compilation this device reports
      // nothing.
      if (afterCompile)
      {
        return;
      }

      // The shared Modbus checks run first, then the server address check on each child.
      VerifyModbusData(verifier, this);
      this.VerifyModbusDevices(verifier);
    }

    #endregion

    /// <summary>
    /// Checks the server IP parameter of every child connector that is a Modbus client; each
    /// invalid address reports one error against this device, not against the child.
    /// </summary>
    private void VerifyModbusDevices(IVerifier verifier)
    {
      IDeviceObject originalDeviceObject = this.DeviceObject;
      int projectHandle = originalDeviceObject.MetaObject.ProjectHandle;

      // Only direct sub-objects are visited; deeper descendants are not checked here.
      foreach (System.Guid childGuid in 
 originalDeviceObject.MetaObject.SubObjectGuids)
      {
        IDeviceObject childDevice =
 AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, childGuid).Object as 
 IDeviceObject;
        foreach (IConnector childConnector in childDevice.Connectors)
        {
          // All three conditions must hold; a connector with the same interface but another role
          // is skipped.
          if (childConnector.ModuleType == 43112 &&
              childConnector.Interface == "Nexto.MB_CLIENT" &&
              childConnector.ConnectorRole == ConnectorRole.Child)
          {
            // Connector parameter 3 holds the server IP address validated below.
            IParameter serverIpParam =
                ParameterHelper.GetConnectorParameter(3L,
                childConnector);
            ErrorMessage error = null;
            IPAddress ip = null;
            if (!NetworkHelper.CheckValidIPAddress(serverIpParam.Value,
                serverIpParam.VisibleName, ref ip, ref error))
            {
              // The error is attached to this device's object GUID, and the loop goes on so every
              // invalid child is reported.
              verifier.NotifyError(originalDeviceObject.MetaObject.ObjectGuid, 
 error.FullMessage);
            }
          }
        }
      }
    }
  }
}
