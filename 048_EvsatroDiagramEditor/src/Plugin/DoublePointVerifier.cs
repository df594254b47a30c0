/*
 * Adds a compile-time check for double-point variables in I/O mappings. Once all system instances
 * exist, it subscribes to the before-compile event. On each compile it walks the primary project's
 * I/O mappings and finds mapped variables of library type DBP. It reports an error against the
 * owning object when that object's module is not of the Hadron family.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using CodeBase;
using CodeBase.CommonInterfaces;
using CodeBase.IoMappings;
using CodeBase.Messages;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin {
    [TypeGuid("{9e1d7877-c12b-4e8b-895f-774efa863d87}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.DoublePointVerifier")]
    public class DoublePointVerifier : ISystemInstanceRequiresInitialization {

        public void OnAllSystemInstancesAvailable() {
            ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>().OnBeforeCompile += OnBeforeCompile;
        }
        #region Methods

        private static bool IsDoublePointVariable(string signatureName, string variableName, string elementName) {
            string dataTypeName = string.Empty;
            // The lookup result counts only when the reported data type is exactly DBP, compared
            // case-sensitively; any other type returns false.
            bool result = CommonCode.IsLibDataTypeVariable(signatureName, variableName, elementName, out dataTypeName);
            if (("DBP".Equals(dataTypeName))) {
                return result;
            }
            return false;
        }

        private void OnBeforeCompile(object sender, CompileEventArgs e) {
            int projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;

            Dictionary<IMetaObject, List<IoMapping>> result = IoMappingProvider.GetIoMappings(projectHandle);

            foreach (IMetaObject mo in result.Keys) {
                foreach (IoMapping ioMapping in result[mo]) {
                    // Example: X.Sig.Var[3].Elem splits into four parts, and the last three give
                    // signature Sig, variable Var[3] with its indexes removed, and element Elem.
                    // Names with fewer than three parts are skipped.
                    string[] ioFragments = ioMapping.VariableName.Split('.');
                    if (ioFragments.Length >= 3) {
                        string elementName = ioFragments[ioFragments.Length - 1];
                        string variableName = CommonCode.GetVariableNameWithoutIndexes(ioFragments[ioFragments.Length - 2]);
                        string signatureName = ioFragments[ioFragments.Length - 3];
                        if (IsDoublePointVariable(signatureName, variableName, elementName)) {
                            ModuleDataBase curr_device = Configuration.FindDevice(mo) as ModuleDataBase;
                            ModuleBase moduleBase = curr_device != null ? (DeviceBuilder.FindDevice((DeviceDataBase)curr_device)) as ModuleBase : null;
                            // A device that Configuration cannot find, that is not a
                            // ModuleDataBase, or that does not resolve to a ModuleBase is treated
                            // like one of the wrong family and also produces the error.
                            if (moduleBase == null || moduleBase.Family != DeviceCategories.HadronFamilyId) {
                                CompilationMessageStore.AddMessage(new Message(projectHandle, mo.ObjectGuid, Strings.DoublePointVerifier_NextoFamily, Severity.Error,
                                    false, ioMapping.PositionId, 0, 0));
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
