namespace Evsatro.Devices.DeviceData.DevicesBase
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using _3S.ElreVia.DeviceObject;

  using CodeBase.Extensions;
  using Evsatro.Devices.Configurations.Helpers;
  using Evsatro.Utilities.IecVar;
  using Evsatro.DiagramEditor.Verifications;

  /// <summary>
  /// Methods for a Nexto CPU device based on fundamental data from an 
  /// original device.
  /// </summary>
  public static class CpuDeviceMethods
  {
    /// <summary>
    /// Module type for the Ethernet connectors in NX300X systems.
    /// </summary>
    public const int Eth0ConnectorModuleType = 60000;

    /// <summary>
    /// Module type for the serial connectors in NX300X systems.
    /// </summary>
    public const int ComConnectorModuleType = 60002;

    /// <summary>
    /// Mofule type for the Ethernet connectors in NX500X systems.
    /// </summary>
    public const int CpuIOsConnectorModuleType = 60005;

    /// <summary>
    /// Parameter id for the download hash
    /// </summary>
    private const long DownloadHashParameterId = 10000;

    /// <summary>
    /// Gets the diag variable name connector.
    /// </summary>
    /// <param name="cpuData">The CPU data.</param>
    /// <returns>The CPU connector of the device.</returns>
    public static IConnector GetDiagVariableNameConnector(ICpuDevice cpuData)
    {
      // The connector whose module type is the CPU's CPUConnectorModuleType, the same connector
      // the parameter helpers below read from.
      return ParameterHelper.GetConnector(cpuData.DeviceObject, cpuData.CPUConnectorModuleType);
    }

    /// <summary>
    /// Gets the download hash filed value from cpu connector.
    /// </summary>
    /// <param name="cpu">The cpu.</param>
    /// <returns>field value of the download hash filed.</returns>
    public static long GetDownloadHash(this ICpuDevice cpu)
    {
      IParameter pDownloadHash = ParameterHelper.GetParameter(DownloadHashParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);
      // Parsed with the invariant culture and NumberStyles.Integer, so the value must be a plain
      // integer such as "12345"; group separators make long.Parse throw, and there is no fallback
      // value.
      return long.Parse(pDownloadHash.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Determines the diag information address from the ARTI field.
    /// </summary>
    /// <returns>The address for the diag information.</returns>
    public static IecVariableRange GetDiagInfo(this ICpuDevice cpu)
    {
      IParameter pOffset = ParameterHelper.GetParameter(2147483729L, cpu.DeviceObject, cpu.CPUConnectorModuleType);
      // Without the offset parameter the diag area is reported as empty at address 0, not with
      // DiagInfoSize.
      if (pOffset == null)
      {
        return DeviceHelper.MakeDiagAddress(0, 0);
      }

      return DeviceHelper.MakeDiagAddress(Convert.ToInt32(pOffset.Value, CultureInfo.InvariantCulture), cpu.DiagInfoSize);
    }

    /// <summary>
    /// Sets the diag info address in the ARTI field.
    /// </summary>
    /// <param name="diagInfo">The diag address.</param>
    public static void SetDiagInfo(this ICpuDevice cpu, IecVariableRange diagInfo)
    {
      // The same relative offset parameter that GetDiagInfo reads, so a set followed by a get
      // returns the start address just written.
      IParameter pDiagInfoRelativeOffset = ParameterHelper.GetParameter(2147483729L, cpu.DeviceObject, cpu.CPUConnectorModuleType);
      IParameter pMemorySize = ParameterHelper.GetParameter(2147483730L, cpu.DeviceObject, cpu.CPUConnectorModuleType);
      IParameter pDiagInfoAbsoluteOffset = ParameterHelper.GetParameter(2147483732L, cpu.DeviceObject, cpu.CPUConnectorModuleType);

      string diagAddressStart = diagInfo.Start.Address.ToString(CultureInfo.InvariantCulture);

      // Each parameter is written only if present; a missing one is skipped without error.
      if (pDiagInfoRelativeOffset != null)
      {
        pDiagInfoRelativeOffset.Value = diagAddressStart;
      }

      // The absolute offset needs both parameters: relative start plus memory size, e.g. start 100
      // and memory size 4096 give 4196.
      if (pMemorySize != null && pDiagInfoAbsoluteOffset != null)
      {
        pDiagInfoAbsoluteOffset.Value = (int.Parse(diagAddressStart, CultureInfo.InvariantCulture) + int.Parse(pMemorySize.Value, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// Gets the diag info size from the DHIS connector.
    /// </summary>
    /// <param name="cpu">The cpu.</param>
    /// <returns>The size of the diag info.</returns>
    public static int GetDiagInfoSize(this ICpuDevice cpu)
    {
      // A positive DHIS size always takes precedence; the CPU connector parameters are used only
      // when it is zero or less.
      int dhisConnectorSize = CoDeSysDeviceHelper.GetInternalDiagnosticsSize(cpu.DeviceObject);
      if (dhisConnectorSize > 0)
      {
        return dhisConnectorSize;
      }

      IConnector diagParams = ParameterHelper.GetConnector(cpu.DeviceObject, cpu.CPUConnectorModuleType);
      if (diagParams != null)
      {
        int len;
        // Each part counts only if it parses; an unparsable part adds 0, e.g. "64" and "abc" give
        // 64.
        bool b0 = int.TryParse(ParameterHelper.GetConnectorParameter(2147483730L, diagParams).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out len);
        int req;
        bool b1 = int.TryParse(ParameterHelper.GetConnectorParameter(2147483733L, diagParams).Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out req);
        return (b0 ? len : 0) + (b1 ? req : 0);
      }

      // With no CPU connector the size is 0.
      return 0;
    }

    /// <summary>
    /// Gets the value of the retainable memory offset parameter.
    /// </summary>
    /// <returns>The retainable memory offset.</returns>
    public static int GetRetainableMemoryOffset(this ICpuDevice cpu)
    {
      IParameter pParam = ParameterHelper.GetParameter(
        2147483776L,
        cpu.DeviceObject,
        cpu.CPUConnectorModuleType);

      // A missing parameter yields 0; a present value must parse as an integer or int.Parse
      // throws. The three getters below follow the same rule.
      if (pParam != null)
      {
        return int.Parse(pParam.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
      }

      return 0;
    }

    /// <summary>
    /// Gets the value of the retainable memory length parameter.
    /// </summary>
    /// <returns>The retainable memory length.</returns>
    public static int GetRetainableMemoryLength(this ICpuDevice cpu)
    {
      IParameter pParam = ParameterHelper.GetParameter(
        2147483777L,
        cpu.DeviceObject,
        cpu.CPUConnectorModuleType);

      if (pParam != null)
      {
        return int.Parse(pParam.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
      }

      return 0;
    }

    /// <summary>
    /// Gets the value of the persistentable memory offset parameter.
    /// </summary>
    /// <returns>The persistentable memory offset.</returns>
    public static int GetPersistentableMemoryOffset(this ICpuDevice cpu)
    {
      IParameter pParam = ParameterHelper.GetParameter(
        2147483778L,
        cpu.DeviceObject,
        cpu.CPUConnectorModuleType);

      if (pParam != null)
      {
        return int.Parse(pParam.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
      }

      return 0;
    }

    /// <summary>
    /// Gets the value of the persistentable memory length parameter.
    /// </summary>
    /// <returns>The persistentable memory length.</returns>
    public static int GetPersistentableMemoryLength(this ICpuDevice cpu)
    {
      IParameter pParam = ParameterHelper.GetParameter(
        2147483779L,
        cpu.DeviceObject,
        cpu.CPUConnectorModuleType);

      if (pParam != null)
      {
        return int.Parse(pParam.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
      }

      return 0;
    }

    /// <summary>
    /// Gets the found Ethernet connectors for Nexto CPUs.
    /// </summary>
    /// <returns>A cpu <see cref="IEnumerable{T}"/> of <see cref="IExplicitConnector"/>.</returns>
    public static IEnumerable<IExplicitConnector> GetEthernetConnectors(this ICpuDevice cpu)
    {
      // Only connectors with the NX300X Ethernet module type are returned; connectors of
      // CpuIOsConnectorModuleType are not included.
      return ParameterHelper.GetExplicitConnectors(cpu.DeviceObject, Eth0ConnectorModuleType);
    }

    /// <summary>
    /// For internal use only.
    /// Adds the embedded files parameter to the CPU connector of the 
    /// Nexto CPU.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="size">The size.</param>
    /// <param name="value">The value.</param>
    public static void SetEmbeddedFilesParameter(ILegacyVerifyContext context, int size, string value)
    {
      // Nothing is written when the referenced CPU belongs to no configuration.
      if (Configuration.FindConfigurationForTarget(context.NextoCpuDeviceRef) == null)
      {
        return;
      }

      ICpuDevice cpuData = (ICpuDevice)Configuration.FindDevice(context.NextoCpuDeviceRef);
      var editorDevice = context.Editors.GetEditorDevice(context.NextoCpuDeviceRef);
      // The connector id comes from the read-only object; the writable editor connector is then
      // created for that id.
      IConnector connector = editorDevice.GetObject(false).Connectors.GetConnector(cpuData.CPUConnectorModuleType);
      var editorConnector = editorDevice.CreateEditorConnector(connector.ConnectorId);

      IParameter pParam = editorConnector.GetConnector(true).HostParameterSet.GetParameter(2147483792L);
      // A parameter holding a different value is removed so it is added again below with the new
      // value; an equal value leaves it untouched.
      if (pParam != null && pParam.Value != value)
      {
        editorConnector.GetConnector(true).HostParameterSet.RemoveParameter(2147483792L);
      }

      if (!editorConnector.GetConnector(false).HostParameterSet.Contains(2147483792L))
      {
        // The declared type spans size bytes, indexed 0 to size - 1, e.g. size 256 gives
        // "std:ARRAY[0..255] OF BYTE".
        IParameter pDataFile = editorConnector.GetConnector(true).HostParameterSet.AddParameter(
          2147483792L, "DiagFile", AccessRight.ReadWrite, AccessRight.None, ChannelType.None, string.Format(CultureInfo.InvariantCulture, "std:ARRAY[0..{0}] OF BYTE", size - 1));
        pDataFile.Value = value;
      }
    }

    /// <summary>
    /// Gets the IP Address of the external Ethernet connector of the CPU.
    /// </summary>
    /// <param name="cpu">The CPU.</param>
    /// <returns>The first ethernet connector IP.</returns>
    public static string GetFirstEthernetConnectorIP(this ICpuDevice cpu)
    {
      foreach (var ethConnector in GetEthernetConnectors(cpu))
      {
        string ipAdress = ParameterHelper.ToIPAddress(ParameterHelper.GetConnectorParameter(IPAddressParameterId, ethConnector).Value);
        System.Net.IPAddress ip;
        if (System.Net.IPAddress.TryParse(ipAdress, out ip) && !ip.Equals(System.Net.IPAddress.Any) && !ip.Equals(System.Net.IPAddress.Broadcast))
        {
          return ipAdress;
        }
      }

      return string.Empty;
    }

    /// <summary>
    /// Parameter id for the IP address of an Ethernet connector.
    /// </summary>
    private const long IPAddressParameterId = 1;
  }
}
