namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net;
    using System.Xml.Serialization;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.DeviceTemplates;
    using Languages = Evsatro.Languages;
    using Utilities = Evsatro.Utilities;
    using IecVar = Evsatro.Utilities.IecVar;
    using CultureInfo = System.Globalization.CultureInfo;
    using NumberStyles = System.Globalization.NumberStyles;
    using CodeBase.Extensions;

    /// <summary>
    /// Offers CPU functionality.
    /// </summary>
    public static class CpuDeviceMethods
    {
        /// <summary>
        /// The system eth module type.
        /// </summary>
        public const int Eth0ConnectorModuleType = 0xEA60;

        /// <summary>
        /// The com connector module type.
        /// </summary>
        public const int ComConnectorModuleType = 0xEA62;

        /// <summary>
        /// The cpu IOs connector module type.
        /// </summary>
        public const int CpuIOsConnectorModuleType = 0xEA65;

        /// <summary>
        /// DownloadHash parameter is set in codeSys for Nexto to know they are using the same code.
        /// </summary>
        private const long DownloadHashParameterId = 10000;

        /// <summary>
        /// The diagnostics start address parameter.
        /// </summary>
        private const long DiagStartParameterId = 0x80000051;

        /// <summary>
        /// The retain/persistent size parameter.
        /// </summary>
        private const long RetPerSizeParameterId = 0x80000052;

        /// <summary>
        /// The retain/persistent start address parameter.
        /// </summary>
        private const long RetPerStartParameterId = 0x80000054;

        /// <summary>
        /// The diagnostics data size parameter.
        /// </summary>
        private const long DiagnosticsDataSizeParameterId = 0x80000055;

        /// <summary>
        /// The retain memory offset parameter.
        /// </summary>
        private const long RetainMemOffsetParameterId = 0x80000080;

        /// <summary>
        /// The retain memory length parameter.
        /// </summary>
        private const long RetainMemLengthParameterId = 0x80000081;

        /// <summary>
        /// The persistent memory offset parameter.
        /// </summary>
        private const long PersistMemOffsetParameterId = 0x80000082;

        /// <summary>
        /// The persistent memory length parameter.
        /// </summary>
        private const long PersistMemLengthParameterId = 0x80000083;

        /// <summary>
        /// The IP address parameter of an Ethernet connector.
        /// </summary>
        private const long IPAddressParameterId = 1;

        /// <summary>
        /// The embedded file path parameter.
        /// </summary>
        private const long EmbeddedPathParameterId = 0x80000090;

        /// <summary>
        /// Gets the name of the diag variable.
        /// </summary>
        /// <param name="cpuData">The CPU device data.</param>
        /// <returns>Returns connector.</returns>
        public static IConnector GetDiagVariableNameConnector(ICpuDevice cpuData)
        {
            // The diagnostics variable lives on the CPU's own connector, picked by its module
            // type.
            return ParameterHelper.GetConnector(cpuData.DeviceObject, cpuData.CPUConnectorModuleType);
        }

        /// <summary>
        /// Gets the download hash of the cpu.
        /// </summary>
        /// <param name="cpu">The CPU.</param>
        /// <returns>The download hash.</returns>
        public static long GetDownloadHash(this ICpuDevice cpu)
        {
            // Throws if the parameter is missing or its value is not an integer; there is no
            // fallback to 0 here.
            return long.Parse(ParameterHelper.GetParameter(DownloadHashParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType).Value, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the diag info.
        /// </summary>
        /// <param name="cpu">The CPU.</param>
        /// <returns>The associated IecVariableRange range.</returns>
        public static IecVar.IecVariableRange GetDiagInfo(this ICpuDevice cpu)
        {
            // Without a start parameter, an empty range at address 0 is returned instead of
            // throwing.
            IParameter diagAdd = ParameterHelper.GetParameter(DiagStartParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);
            if (diagAdd == null)
            {
                return Configurations.Helpers.DeviceHelper.MakeDiagAddress(0, 0);
            }

            return Configurations.Helpers.DeviceHelper.MakeDiagAddress(Convert.ToInt32(diagAdd.Value, CultureInfo.InvariantCulture), cpu.DiagInfoSize);
        }

        /// <summary>
        /// Sets the diag info.
        /// </summary>
        /// <param name="cpu">The CPU.</param>
        /// <param name="diagInfo">The IecVariableRange to set.</param>
        public static void SetDiagInfo(this ICpuDevice cpu, IecVar.IecVariableRange diagInfo)
        {
            var deviceObject = cpu.DeviceObject;
            int connectorModuleType = cpu.CPUConnectorModuleType;
            IParameter paramDiagStart = ParameterHelper.GetParameter(DiagStartParameterId, deviceObject, connectorModuleType);
            IParameter paramRetPerSize = ParameterHelper.GetParameter(RetPerSizeParameterId, deviceObject, connectorModuleType);
            IParameter paramRetPerStart = ParameterHelper.GetParameter(RetPerStartParameterId, deviceObject, connectorModuleType);

            // The retain/persistent area is placed right after the diagnostics area, so it moves
            // whenever the diagnostics start moves.
            string diagStart = diagInfo.Start.Address.ToString(CultureInfo.InvariantCulture);
            if (paramDiagStart != null)
            {
                paramDiagStart.Value = diagStart;
            }

            if (paramRetPerSize != null && paramRetPerStart != null)
            {
                // New retain/persistent start is diagnostics start plus the size value; for
                // example, 100 + 40 gives 140.
                paramRetPerStart.Value = (int.Parse(diagStart, CultureInfo.InvariantCulture) + int.Parse(paramRetPerSize.Value, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the diag info size.
        /// </summary>
        /// <param name="cpu">The CPU.</param>
        /// <returns>Diag info size in bytes.</returns>
        public static int GetDiagInfoSize(this ICpuDevice cpu)
        {
            // With no CPU connector the size is 0.
            var connector = ParameterHelper.GetConnector(cpu.DeviceObject, cpu.CPUConnectorModuleType);
            if (connector != null)
            {
                int retPerSize = 0, dataSzDiag = 0;
                bool ok = int.TryParse(ParameterHelper.GetConnectorParameter(RetPerSizeParameterId, connector).Value, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out retPerSize);
                bool ok2 = int.TryParse(ParameterHelper.GetConnectorParameter(DiagnosticsDataSizeParameterId, connector).Value, System.Globalization.NumberStyles.Integer, CultureInfo.InvariantCulture, out dataSzDiag);
                // A value that is missing or cannot be parsed counts as 0, so the other value
                // still counts; for example, 40 and an unparsable value give 40.
                return (ok ? retPerSize : 0) + (ok2 ? dataSzDiag : 0);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns 0 when the parameter is absent; a value that is not an integer throws.
        /// </summary>
        public static int GetRetainableMemoryOffset(this ICpuDevice cpu)
        {
            IParameter param = ParameterHelper.GetParameter(RetainMemOffsetParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);

            if (param != null)
            {
                return int.Parse(param.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 when the parameter is absent; a value that is not an integer throws.
        /// </summary>
        public static int GetRetainableMemoryLength(this ICpuDevice cpu)
        {
            IParameter param = ParameterHelper.GetParameter(RetainMemLengthParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);

            if (param != null)
            {
                return int.Parse(param.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 when the parameter is absent; a value that is not an integer throws.
        /// </summary>
        public static int GetPersistentableMemoryOffset(this ICpuDevice cpu)
        {
            IParameter param = ParameterHelper.GetParameter(PersistMemOffsetParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);

            if (param != null)
            {
                return int.Parse(param.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 when the parameter is absent; a value that is not an integer throws.
        /// </summary>
        public static int GetPersistentableMemoryLength(this ICpuDevice cpu)
        {
            IParameter param = ParameterHelper.GetParameter(PersistMemLengthParameterId, cpu.DeviceObject, cpu.CPUConnectorModuleType);

            if (param != null)
            {
                return int.Parse(param.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            return 0;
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
                string ipAdress = Evsatro.Devices.Configurations.Helpers.ParameterHelper.ToIPAddress(Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(IPAddressParameterId, ethConnector).Value);
                IPAddress ip;
                if (IPAddress.TryParse(ipAdress, out ip) && !ip.Equals(IPAddress.Any) && !ip.Equals(IPAddress.Broadcast))
                {
                    return ipAdress;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets all the connectors on the pc station implementing Ethernet interface.
        /// </summary>
        /// <param name="cpu">The CPU.</param>
        /// <returns>The list of available slots.</returns>
        public static IEnumerable<IExplicitConnector> GetEthernetConnectors(this ICpuDevice cpu)
        {
            return ParameterHelper.GetExplicitConnectors(cpu.DeviceObject, Eth0ConnectorModuleType);
        }
        /// <summary>
        /// Gets all the connectors on the pc station implementing Ethernet interface.
        /// </summary>
        /// <param name="cpu">The CPU.</param>
        /// <returns>The list of available slots.</returns>
        public static IEnumerable<IExplicitConnector> GetExternalEthernetConnectors(this ICpuDevice cpu)
        {
            // Only connectors with the external Ethernet interface are yielded; results are
            // produced lazily as they are enumerated.
            foreach (var ethConnector in GetEthernetConnectors(cpu))
            {
                if (ethConnector.Interface == "Nexto.ETH")
                {
                    yield return ethConnector;
                }
            }
        }

        /// <summary>
        /// Sets the path value of the file location to be embedded on the CPU.
        /// </summary>
        /// <param name="cpu">The CPU.</param>
        /// <param name="size">The size.</param>
        /// <param name="value">The new value (path to the file).</param>
        [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", Justification = "There's no overflow risk here")]
        public static void SetEmbeddedFilesParameter(this ICpuDevice cpu, int size, string value)
        {
            var iConnectorCollection = cpu.DeviceObject.Connectors;
            var cpuModuleConnector = iConnectorCollection.GetConnector(cpu.CPUConnectorModuleType);
            var cpuModuleConnector5 = cpuModuleConnector as IConnector5;

            if (cpuModuleConnector5 != null)
            {
                // Changes go through an editor helper and only take effect on the Save at the end.
                var editorHelper = cpuModuleConnector5.CreateModuleIterator().Current.CreateEditorHelper();
                var parameter = editorHelper.GetConnector(false).HostParameterSet.GetParameter(EmbeddedPathParameterId);

                // Should be deleted if previously exists and it's value is different than the expected one.
                if (parameter != null && parameter.Value != value)
                {
                    // A parameter with a stale value is removed rather than edited, so the next
                    // step re-creates it with an array type fitting the current size.
                    editorHelper.GetConnector(true).HostParameterSet.RemoveParameter(EmbeddedPathParameterId);
                }

                // If the parameter does not exist, then it's added.
                if (!editorHelper.GetConnector(false).HostParameterSet.Contains(EmbeddedPathParameterId))
                {
                    // The array covers bytes 0 to size-1; for example, size 256 gives
                    // ARRAY[0..255] OF BYTE.
                    IParameter objEmbeddedPath = editorHelper.GetConnector(true).HostParameterSet.AddParameter(EmbeddedPathParameterId, "DiagFile", AccessRight.ReadWrite, AccessRight.NoAccess, ChannelType.None, string.Format(CultureInfo.InvariantCulture, "std:ARRAY[0..{0}] OF BYTE", size - 1));
                    objEmbeddedPath.Value = value;
                }

                // Saving also runs when nothing changed.
                editorHelper.Save(true, null);
            }
        }
    }
}
