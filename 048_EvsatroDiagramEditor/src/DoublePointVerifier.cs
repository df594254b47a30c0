/*
 * Before every compile, checks the primary project's IO mappings for double point variables. It
 * reports an error for each one whose device is not a Hadron family module. The handler is
 * subscribed once all system instances are available. Messages go to CompilationMessageStore, tied
 * to the mapping's position.
 */
using System;
using System.Collections.Generic;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using CodeBase;
using CodeBase.IoMappings;
using CodeBase.Messages;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;
using Strings = Evsatro.Resources.Strings;

namespace Evsatro.DiagramEditor {
    [TypeGuid("{9e1d7877-c12b-4e8b-895f-774efa863d87}")]
    [SystemInterface("Evsatro.DiagramEditor.DoublePointVerifier")]
    public class DoublePointVerifier : ISystemInstanceRequiresInitialization {
        public void OnAllSystemInstancesAvailable() {
            AP.Deps.EventMgr.BeforeCompile += this.OnBeforeCompile;
        }

        /// <summary>
        /// Returns the result of IsLibDataTypeVariable only when the reported type name is exactly
        /// DBP, compared case-sensitively; any other type gives false.
        /// </summary>
        private static bool IsDoublePointVariable(string signatureName, string variableName, string elementName) {
            string dataTypeName = string.Empty;
            bool isDoublePoint = CommonCode.IsLibDataTypeVariable(signatureName, variableName, elementName, out dataTypeName);
            if ("DBP".Equals(dataTypeName))
                return isDoublePoint;

            return false;
        }

        private void OnBeforeCompile(object sender, CompileEventArgs e) {
            int handle = AP.Deps.Engine.Projects.PrimaryProject.Handle;
            Dictionary<IMetaObject, List<IoMapping>> ioMappingsForMetaObject = IoMappingProvider.GetIoMappings(handle);
            foreach (IMetaObject metaObject in ioMappingsForMetaObject.Keys) {
                foreach (IoMapping ioMapping in ioMappingsForMetaObject[metaObject]) {
                    // For a mapping such as Prg.Inst.Dev[1].Val, the last three segments are used:
                    // Val as the element, Dev[1] as the device with its indexes removed, and Inst
                    // as the signature. Names with fewer than three segments are skipped.
                    string[] strIoMappings = ioMapping.VariableName.Split(new char[] { '.' });
                    if (strIoMappings.Length < 3)
                        continue;

                    var variable = strIoMappings[strIoMappings.Length - 1];
                    var device = strIoMappings[strIoMappings.Length - 2];
                    var deviceWithoutIndexes = CommonCode.GetVariableNameWithoutIndexes(device);
                    if (IsDoublePointVariable(strIoMappings[strIoMappings.Length - 3], deviceWithoutIndexes, variable)) {
                        ModuleDataBase deviceData = Configuration.FindDevice(metaObject) as ModuleDataBase;
                        ModuleBase deviceComponent = deviceData == null ? null : DeviceBuilder.FindDevice(deviceData) as ModuleBase;
                        // A device that cannot be resolved to a ModuleBase also produces the
                        // error, not only a module of another family.
                        if (deviceComponent == null || deviceComponent.Family != DeviceCategories.HadronFamilyId) {
                            var message = new Message(handle, metaObject.ObjectGuid, Strings.DoublePointVerifier_NextoFamily, Severity.Error, false, ioMapping.PositionId);

                            CompilationMessageStore.AddMessage(message);
                        }
                    }
                }
            }
        }
    }
}
