/*
 * Checks that the retain and persistent memory used by the program, together with the CPU's input
 * and output areas, stays within a limit that some targets define. GetAllSigns picks the function
 * blocks, functions and programs of a compile context whose objects still exist.
 * GetSumOfUsedSymbolicAreas takes the highest end offset in each of the two areas and sets the
 * persistent flag, and GetSumOfUsedInQAreas reads two sums from a CPU connector.
 * VerifySumCPAreaMemory compares a total against the target's setting and records a compile error
 * when the total exceeds it. The persistent flag is static state, so the symbolic sum has to be
 * computed before the limit check that reads it.
 */
using System.Collections.Generic;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using CodeBase;
using CodeObject;
using EvsatroDiag = Evsatro.DiagramEditor;
using System;
using System.Linq;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Components;
using System.Globalization;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using Evsatro.Resources;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// Determines the sum of all areas R, RS and RSN
    /// for certain target devices (but not for all)
    /// </summary>
    [TypeGuid("{060bb6f4-f6c0-4578-bc43-54b3ce12de2a}")]
    [SystemInterface("Evsatro.DiagramEditor.VerifySumOfUsedRetainAndPersistentAreas")]
    public partial class VerifySumOfUsedRetainAndPersistentAreas
    {
        /// <summary>
        /// These are the section and parameter names used to read the limit from the target
        /// settings; targets without this entry are not checked.
        /// </summary>
        private const string TargetSectionSumAreas = "memory-layout";
        private const string ParamNameTargetSumAreas = "total-sum-areas";
        /// <summary>
        /// These values of DataLocation.Area mark retain and persistent variables; variables in
        /// other areas are left out of the sum.
        /// </summary>
        private const ushort RetainMemoryId = 1;
        private const ushort PersistentMemoryId = 2;
        /// <summary>
        /// Static; set anew each time the symbolic areas are summed, so a later project without
        /// persistent variables gets no overhead.
        /// </summary>
        private static bool _projectContainsPersistentVars = false;

        public VerifySumOfUsedRetainAndPersistentAreas()
        {
            ComponentManager.Singleton.AllSystemInstancesCreated += OnAllSystemInstancesCreated;
        }

        /// <summary>
        /// Leaves out signatures whose object no longer exists in the project, and POU types other
        /// than function block, function, program or program class.
        /// </summary>
        private static List<ISignature> GetAllSigns(int projectHandle, ICompileContext11 compileContext)
        {
            List<ISignature> allSigns = new List<ISignature>();
            foreach(var signature in compileContext.AllSignatures)
            {
                if (AP.Deps.ObjectMgr.ExistsObject(projectHandle, signature.ObjectGuid))
                {
                    bool isFunctionBlock = signature.POUType.Equals(Operator.FunctionBlock);
                    bool isFunction = signature.POUType.Equals(Operator.Function);
                    bool isProgram = signature.POUType.Equals(Operator.Program) || signature.POUType.Equals(Operator.ProgramClass);

                    if (isFunctionBlock || isFunction || isProgram)
                        allSigns.Add(signature);
                }
            }
            return allSigns;
        }

        [Obsolete("MULTI-TARGET.")]
        private static int GetSumOfUsedSymbolicAreas(int projectHandle, IScope scope, List<ISignature> allSign)
        {
            int sumOfUsedRetainSignArea = 0;
            int sumOfUsedPersistentSignArea = 0;

            foreach(var signature in allSign)
            {
                foreach (IVariable3 variable in signature.All)
                {
                    if (variable.DataLocation != null)
                    {
                        if (variable.DataLocation.Area == RetainMemoryId|| variable.DataLocation.Area == PersistentMemoryId)
                        {
                            int sizeOfUsedMemory = 0;

                            // Arrays and other types are sized by different helpers, and the
                            // offset is added in both cases.
                            if(variable.Type.Class.Equals(TypeClass.Array))
                                sizeOfUsedMemory = variable.DataLocation.Offset + CommonCode.GetArrayVarSize(variable, signature, scope, projectHandle);
                            else
                                sizeOfUsedMemory = variable.DataLocation.Offset + CommonCode.GetSimpleVarSize(variable, signature, scope, projectHandle);
                            switch(variable.DataLocation.Area)
                            {
                                case RetainMemoryId:
                                    if (sumOfUsedRetainSignArea < sizeOfUsedMemory)
                                        sumOfUsedRetainSignArea = sizeOfUsedMemory;
                                break;
                                case PersistentMemoryId:
                                    if (sumOfUsedPersistentSignArea < sizeOfUsedMemory)
                                        sumOfUsedPersistentSignArea = sizeOfUsedMemory;
                                break;
                            }

                        }
                    }
                }
            }

            _projectContainsPersistentVars = false;
            if (sumOfUsedPersistentSignArea > 0)
                _projectContainsPersistentVars = true;

            return sumOfUsedRetainSignArea + sumOfUsedPersistentSignArea;
        }

        [Obsolete("MULTI-TARGET.")]
        private static int GetSumOfUsedInQAreas(IProject project)
        {
            // Only the first connector with id 3 is read, and its two parameters, converted with
            // the invariant culture, are added together.
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            // Determine Sum of In and Q areas from Physical settings
            int sumOfUsedInQAreas = 0;
            foreach (IConnector connector in cpuDevice.Connectors)
            {
                if(connector.ConnectorId == 3)
                {
                    var sumInQMemoryParameter = ((IParameterSet)connector.HostParameterSet).GetParameter(2147483777L);
                    var sumBitParameter = ((IParameterSet)connector.HostParameterSet).GetParameter(2147483779L);

                    // If either parameter is missing, the loop stops and the sum stays 0.
                    if (sumInQMemoryParameter == null || sumBitParameter == null)
                        break;

                    sumOfUsedInQAreas = Convert.ToInt32(((IDataElement)sumInQMemoryParameter).Value, CultureInfo.InvariantCulture) +
                                        Convert.ToInt32(((IDataElement)sumBitParameter).Value, CultureInfo.InvariantCulture);
                    break;
                }
            }
            return sumOfUsedInQAreas;
        }

        [Obsolete("MULTI-TARGET.")]
        private static void VerifySumCPAreaMemory(IProject project, int sumAllMemorys)
        {
            // Extra bytes allowed when persistent variables exist. With a setting of 100 and
            // persistent variables, the limit becomes 144, so a total of 140 passes and 150 fails.
            const int persistentMemoryOverhead = 44;

            IMetaObjectStub active = CodeObject.Finder.GetActiveApplication(project.Handle);
            object targetSumSettings = TargetDevice.GetTargetSetting(
                CodeObject.Devicer.GetDeviceIdentification(AP.NextoSystem.GetTargetDeviceFrom(active)),TargetSectionSumAreas,ParamNameTargetSumAreas
            );
            if (targetSumSettings != null)
            {

                int maxMemoryOfPLC = Convert.ToInt32(targetSumSettings, CultureInfo.InvariantCulture);
                maxMemoryOfPLC = _projectContainsPersistentVars ? maxMemoryOfPLC + persistentMemoryOverhead : maxMemoryOfPLC;
                if (sumAllMemorys > maxMemoryOfPLC)
                {
                    string errorText = String.Format(
                                                    CultureInfo.InvariantCulture,
                                                    Strings.VerifySumOfUsedRetainAndPersistentAreas_LimitSumMemorysError,
                                                    sumAllMemorys.ToString(CultureInfo.InvariantCulture),
                                                    maxMemoryOfPLC.ToString(CultureInfo.InvariantCulture));

                    // The error is stored against the project handle with Guid.Empty in place of
                    // an object guid, at severity Error.
                    CodeBase.Messages.CompilationMessageStore.AddMessage(new CodeBase.Messages.Message(project.Handle, Guid.Empty, errorText,
                        Severity.Error, false, -1, 0, 0));
                }
            }
        }

        private void OnAllSystemInstancesCreated(object sender, EventArgs e)
        {
            // AfterLocation events are handled only once all system instances exist.
            AP.Deps.EventMgr.AfterLocation += OnAfterLocation;
        }
    }
}
