using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    /// <summary>Helpers the device scripting API shares.</summary>
    internal static class Common
    {
        /// <summary>The list behind the read-only list members of data elements: every change throws.</summary>
        internal static readonly IList<IScriptDataElement> READONLY = new ReadOnlyCollection<IScriptDataElement>(new IScriptDataElement[0]);

        /// <summary>Writes values as plain (untyped, decimal) IEC literals.</summary>
        internal static IConverterToIEC ConverterToIec
        {
            get { return APEnvironment.LanguageModelMgr.GetConverterToIEC(false, false, DisplayMode.Decimal); }
        }

        internal static IConverterFromIEC ConverterFromIec
        {
            get { return APEnvironment.LanguageModelMgr.GetConverterFromIEC(); }
        }

        /// <summary>
        /// The device must be installed in the device repository. Without a version the newest
        /// installed version is taken; with one, that version must be installed.
        /// </summary>
        internal static void CheckDeviceIdentification(int nType, string stId, string stModuleId, string stVersion, out string stValidVersion)
        {
            var versions = APEnvironment.DeviceRepository.GetAllDevices()
                .Select(d => d.DeviceIdentification)
                .Where(d => d.Type == nType && d.Id == stId)
                .Select(d => d.Version)
                .ToList();
            if (versions.Count == 0)
                throw new ArgumentException(string.Format("No device of type {0} with id '{1}' is installed.", nType, stId));
            if (string.IsNullOrEmpty(stVersion))
            {
                stValidVersion = versions.OrderByDescending(v => Version.TryParse(v, out Version parsed) ? parsed : new Version()).First();
                return;
            }
            if (!versions.Contains(stVersion))
                throw new ArgumentException(string.Format("Version '{0}' of the device of type {1} with id '{2}' is not installed.", stVersion, nType, stId));
            stValidVersion = stVersion;
        }

        internal static void ExecuteCommand(Guid commandGuid, string[] arguments)
        {
            ((ICommandManager2)APEnvironment.Engine.CommandManager).ExecuteCommand(commandGuid, arguments);
        }

        /// <summary>The name of a parameter's section; "" without a section.</summary>
        internal static string MakeSectionString(IParameterSection section)
        {
            return section == null ? string.Empty : section.Name;
        }

        /// <summary>Waits, pumping the message loop, until the condition holds; throws after the time-out (ms).</summary>
        internal static void WaitForCondition(Func<bool> condition, int nTimeOut)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > nTimeOut)
                    throw new TimeoutException(string.Format("No answer within {0} ms.", nTimeOut));
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Writes the I/O mappings of the object's parameters as CSV: one line per mappable data
        /// element, "parameter id;identifier;IEC address;variable".
        /// </summary>
        internal static void ExportCsv(string stFilePath, int nProjectHandle, Guid objectGuid)
        {
            var lines = new List<string> { "Parameter;Identifier;IecAddress;Variable" };
            foreach (IParameter parameter in GetParameterSet(APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, objectGuid).Object))
            {
                foreach (IDataElement element in MappableElements(parameter))
                    lines.Add(string.Join(";", parameter.Id, element.Identifier, element.IoMapping.IecAddress, element.IoMapping.Variable));
            }
            File.WriteAllLines(stFilePath, lines, Encoding.UTF8);
        }

        /// <summary>Sets the variables of the I/O mappings from a file that ExportCsv wrote.</summary>
        internal static void ImportCsv(string stFilePath, int nProjectHandle, Guid objectGuid)
        {
            var metaObject = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, objectGuid);
            IParameterSet parameterSet = GetParameterSet(metaObject.Object);
            foreach (string stLine in File.ReadAllLines(stFilePath, Encoding.UTF8).Skip(1))
            {
                string[] fields = stLine.Split(';');
                if (fields.Length < 4 || !long.TryParse(fields[0], out long id) || !parameterSet.Contains(id))
                    continue;
                IDataElement element = MappableElements(parameterSet.GetParameter(id)).FirstOrDefault(e => e.Identifier == fields[1]);
                if (element != null)
                    element.IoMapping.Variable = fields[3];
            }
            APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
        }

        private static IParameterSet GetParameterSet(object obj)
        {
            var connector = obj as IConnector;
            return connector != null ? connector.HostParameterSet : ((IDeviceObject5)obj).DeviceParameterSet;
        }

        private static IEnumerable<IDataElement> MappableElements(IDataElement element)
        {
            if (element.IoMapping != null)
                yield return element;
            if (element.HasSubElements)
            {
                foreach (IDataElement sub in element.SubElements)
                {
                    foreach (IDataElement mappable in MappableElements(sub))
                        yield return mappable;
                }
            }
        }
    }
}
