/*
 * Adds devices to a script project: it validates the device identification and then runs the
 * device add command with a list of string arguments.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    class ScriptProjectDeviceExtension : IScriptProjectDeviceExtension
    {
        /// <summary>
        /// Identifies the command that add executes.
        /// </summary>
        private static readonly Guid DEVICE_ADD_COMMAND_GUID = new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}");
        private readonly IScriptProject _baseObject;

        public ScriptProjectDeviceExtension(IScriptProject baseObject)
        {
            _baseObject = baseObject;
        }

        /// <summary>
        /// Unpacks the device id into type, id and version.
        /// </summary>
        public void add(string stName, IDeviceId id, string stModuleId)
        {
            add(stName, id.type, id.id, id.version, stModuleId);
        }

        public void add(string stName, int iType, string stId, string stVersion, string stModuleId)
        {
            string stValidVersion;
            // Validation yields the version actually used, stValidVersion, in place of the one
            // passed in.
            Common.CheckDeviceIdentification(iType, stId, stModuleId, stVersion, out stValidVersion);
            // The arguments are: project handle, empty parent GUID, "-1", type, id, version, the
            // module id when one is given, then the name. The array therefore has seven or eight
            // entries.
            var args = String.IsNullOrEmpty(stModuleId)
                ? new[] { _baseObject.handle.ToString(), Guid.Empty.ToString(), "-1", iType.ToString(), stId, stValidVersion, stName }
                : new[] { _baseObject.handle.ToString(), Guid.Empty.ToString(), "-1", iType.ToString(), stId, stValidVersion, stModuleId, stName };
            Common.ExecuteCommand(DEVICE_ADD_COMMAND_GUID, args);
        }
    }
}
