namespace Evsatro.DiagramEditor.Plugin
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData;

    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Application;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Messages;
    using _3S.ElreVia.DeviceObject;

    using CodeBase;
    using CodeBase.CommonInterfaces;
    using CodeBase.Messages;

    using Configuration = Evsatro.Devices.DeviceData.Configuration;

    [TypeGuid("{060bb6f4-f6c0-4578-bc43-54b3ce12de2a}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.VerifySumOfUsedRetainAndPersistentAreas")]
    public partial class VerifySumOfUsedRetainAndPersistentAreas
    {
        #region Private Constants
        
        /// <summary>
        /// Section and parameter names looked up in the target settings to get the device's memory
        /// limit.
        /// </summary>
        private const string TargetSectionSumAreas = "memory-layout";

        private const string ParamNameTargetSumAreas = "total-sum-areas";

        /// <summary>
        /// DataLocation.Area values that identify retain and persistent memory. Variables in other
        /// areas are ignored when summing.
        /// </summary>
        private const ushort RetainMemoryId = 1;

        private const ushort PersistentMemoryId = 2;

        #endregion

        #region  Private Properties

        /// <summary>
        /// Static, so it is shared by all instances. It is set anew each time the symbolic areas
        /// are summed, so a later project without persistent variables gets no 44 added.
        /// </summary>
        private static bool _projectContainsPersistentVars;

        #endregion

        /// <summary>
        /// Constructor of the check plugin VerifySumOfUsedRetainAndPersistentAreas
        /// </summary>
        public VerifySumOfUsedRetainAndPersistentAreas()
        {
            // Hooking the compile event has to wait until all system instances exist, because the
            // event manager is fetched from the instance factory.
            ComponentManager.Singleton.AllSystemInstancesCreated += this.OnAllSystemInstancesCreated;
        }

        /// <summary>
        /// Get all function blocks, programs and functions of the Project.
        /// </summary>
        /// <param name="projectHandle">Identification handle of the project.</param>
        /// <param name="compileContext">The project compile context.</param>
        /// <returns>Returns a list with all pous of the project scope.</returns> 
        private static List<ISignature> GetAllSigns(int projectHandle, ICompileContext11 compileContext)
        {
            var allSign = new List<ISignature>();

            // Signatures for objects outside the project are skipped. Only programs, function
            // blocks and functions are kept.
            foreach (var sign in compileContext.AllSignatures)
            {
                var projectContainsObject = SystemInstances.ObjectMgr.ExistsObject(projectHandle, sign.ObjectGuid);
                if (projectContainsObject)
                {
                    bool isProgram = sign.POUType.Equals(Operator.TProgram);
                    bool isFunctionBlock = sign.POUType.Equals(Operator.TFunctionBlock);
                    bool isFunction = sign.POUType.Equals(Operator.TFunction) || sign.POUType.Equals(Operator.TFunctionK);

                    if (isProgram || isFunctionBlock || isFunction)
                    {
                        allSign.Add(sign);
                    }
                }
            }

            return allSign;
        }

        /// <summary>
        /// Gets the Sum of Used Symbolic retain and persistent areas.
        /// </summary>
        /// <param name="projectHandle">Identification handle of the project.</param>
        /// <param name="scope">The Scope defines the visibility of identifiers, you are searching in.</param>
        /// <param name="allSign">Variable all signs that contains all functions, function blocks and programs</param>
        /// <returns>Returns an int with the sum of all Symbolic retain and persistent areas.</returns>
        private static int GetSumOfUsedSymbolicAreas(int projectHandle, IScope scope, List<ISignature> allSign)
        {
            int retainOffset = 0;
            int persistentOffset = 0;

            foreach (var sign in allSign)
            {
                var allVariables = sign.All;
                foreach (IVariable3 variable in allVariables)
                {
                    bool isPersistent = variable.HasFlag(VarFlag.Persistent);
                    bool isRetain = variable.HasFlag(VarFlag.ExtendedRetainVariable) || variable.HasFlag(VarFlag.Retain);

                    if (variable.DataLocation != null && (isPersistent || isRetain))
                    {
                        int size = 0;

                        if (variable.Type.Class.Equals(TypeClass.Array))
                        {
                            // Size is measured as the end of the variable, offset plus size.
                            // Arrays need their own size calculation.
                            size = variable.DataLocation.Offset + CommonCode.GetArrayVarSize(variable, sign, scope, projectHandle);
                        }
                        else
                        {
                            size = variable.DataLocation.Offset + CommonCode.GetSimpleVarSize(variable, sign, scope, projectHandle);
                        }

                        ushort ar = variable.DataLocation.Area;
                        // Each area keeps the largest end among its variables, whatever the
                        // iteration order. For example, retain ends at 100 and persistent at
                        // 40, giving a sum of 140.
                        switch (ar)
                        {
                            case RetainMemoryId:
                                retainOffset = Math.Max(retainOffset, size);
                                break;
                            case PersistentMemoryId:
                                persistentOffset = Math.Max(persistentOffset, size);
                                break;
                        }
                    }
                }
            }

            _projectContainsPersistentVars = false;
            if (persistentOffset > 0)
            {
                _projectContainsPersistentVars = true;
            }

            return retainOffset + persistentOffset;
        }

        /// <summary>
        /// Gets the sum of In/Q areas.
        /// </summary>
        /// <param name="project">The project which to verify.</param>
        /// <returns>The size of In/Q areas, 0 if we could not find the cpu.</returns>
        private static int GetSumOfUsedInQAreas(IProject project)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            int ioMemorySize = 0;
            if (cpuDevice == null)
            {
                return ioMemorySize;
            }

            foreach (IConnector connector in cpuDevice.Connectors)
            {
                // Connector 3 carries the input and output area sizes in two host parameters.
                if (connector.ConnectorId == 3)
                {
                    var inAreaSize = connector.HostParameterSet.GetParameter(2147483777L);
                    var qAreaSize = connector.HostParameterSet.GetParameter(2147483779L);

                    // We found the right connector, we can stop to search for others.
                    if (inAreaSize == null || qAreaSize == null)
                    {
                        return 0;
                    }

                    // Example: an input area of 512 and an output area of 256 give 768.
                    ioMemorySize = Convert.ToInt32(inAreaSize.Value, CultureInfo.InvariantCulture) + Convert.ToInt32(qAreaSize.Value, CultureInfo.InvariantCulture);
                    break;
                }
            }

            return ioMemorySize;
        }

        /// <summary>
        /// Verifies the Sum of used C and P  Areas.
        /// </summary>
        /// <param name="project">The project which contains all projects.</param>
        /// <param name="sumAllMemorys">Int with the sum of all Symbolics declared retain, persistent and in Q areas from a project.</param>
        private static void VerifySumCPAreaMemory(IProject project, int sumAllMemorys)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            int maxMemmory = 0;

            if (cpuDevice != null)
            {
                var deviceData = Evsatro.Devices.DeviceData.Configuration.FindDevice(cpuDevice.MetaObject);
                if (deviceData != null)
                {
                    // Disabled configurations are included as well, and only the first one found
                    // supplies the target.
                    var configurations = Configuration.FindConfigurationsForDevice(deviceData, includeDisabled: true);
                    var configuration = configurations.FirstOrDefault();
                    if (configuration != null)
                    {
                        var sumAreasParamResult = TargetDevice.GetTargetSetting(configuration.Target.DeviceObject.DeviceIdentification, TargetSectionSumAreas, ParamNameTargetSumAreas);
                        // With no limit configured in the target, the sum is never checked and no
                        // message is produced.
                        if (sumAreasParamResult != null)
                        {
                            maxMemmory = Convert.ToInt32(sumAreasParamResult, CultureInfo.InvariantCulture);
                            // When the project has persistent variables, 44 is added to the
                            // allowed total. For example, a limit of 1000 becomes 1044.
                            maxMemmory = _projectContainsPersistentVars ? maxMemmory + 44 : maxMemmory;
                            if (sumAllMemorys > maxMemmory)
                            {
                                var textMessage = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.VerifySumOfUsedRetainAndPersistentAreas_LimitSumMemorysError,
                                    sumAllMemorys.ToString(CultureInfo.InvariantCulture), maxMemmory.ToString(CultureInfo.InvariantCulture));

                                // The error is attached to the project as a whole, with an empty
                                // object GUID and no source position.
                                CompilationMessageStore.AddMessage(new Message(project.Handle, Guid.Empty, textMessage, Severity.Error, false, -1, 0, 0));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create project signature informations and add a hook for the local compile event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event.</param>
        private void OnAllSystemInstancesCreated(object sender, EventArgs e)
        {
            // Add a eventhandler that can check all middle code sentences and that can generate messages (errors).
            var eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();
            eventManager.OnAfterLocation += new LocalCompileEventHandler(this.OnAfterLocation);
        }
    }
}
