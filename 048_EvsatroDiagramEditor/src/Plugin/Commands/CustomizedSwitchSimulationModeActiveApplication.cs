/*
 * Customizes the host's simulation-mode toggle for the active application. The original command
 * runs first. Then, if CoDeSysDeviceHelper.HasNextoPlcDevice accepts the primary project, the
 * MainPrg and ProtPrg POU texts are rewritten to match the toggle state. Under active redundancy,
 * MainPrg's declaration and ST body are edited line by line to add or remove simulation lines.
 * Under CPU redundancy, whole texts are swapped for fixed ProductInformationInfo strings. Each
 * edit suspends the POU's modification guard, and a finally block resumes the guards unless
 * configuration options keep them unlocked.
 */
using System.Drawing;
using System.IO;
using System.Text;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.VarDeclObject;
using CodeBase.Enuns;
using CodeBase.Guids;
using Protocols.PreventModification;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    /// <summary>
    /// The type GUID identifies this customization to the host, and OriginalCommandGuid names the
    /// host command it wraps.
    /// </summary>
    [TypeGuid("{4d1e3e3f-985f-4fbf-8a3a-4197421104a7}")]
    public class CustomizedSwitchSimulationModeActiveApplication : ICustomizedToggleCommand, ICustomizedCommand
    {
        #region ICustomizedToggleCommand Members

        public System.Guid OriginalCommandGuid
        {
            get
            {
                return CodesysGuids.OriginalSwitchSimulationModeActiveApplication;
            }
        }

        public bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            // isContextMenu is ignored, so the command is shown in every place.
            return true;
        }

        public void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // This is an ordinal, case-insensitive comparison, so "var" matches the VAR marker and
            // resource lines match whatever their letter case.
            var comparer = System.StringComparer.OrdinalIgnoreCase;

            // The original toggle runs before any check or edit. GetChecked is read only
            // afterwards, so the text edits follow the state the original command reports once it
            // has run.
            originalCommand.ExecuteBatch(arguments);

            var project = SystemInstances.Engine.Projects.PrimaryProject;
            // For projects without such a device, only the host's own behavior takes place.
            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(project))
            {
                return;
            }

            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            // This is fetched before the CPU device test but is used only inside that block,
            // including its finally.
            var preventObjectModification = ComponentManager.Singleton.InstanceFactory
                .GetSystemInstance<IPreventObjectModification>();
            // The CPU device is only tested for presence and is not used otherwise.
            if (cpuDevice != null)
            {
                // Either lookup may yield Guid.Empty, and the branches below skip a POU whose GUID
                // is empty.
                var mainPrgGuid = CoDeSysDeviceHelper.GetPouGuid("MainPrg");
                var protPrgGuid = CoDeSysDeviceHelper.GetPouGuid("ProtPrg");

                // The try/finally resumes the guards on every exit, including the early return
                // after the active-redundancy edit and any exception thrown while editing.
                try
                {
                    // True means the POUs are moved into simulation form, and false means the
                    // normal form is restored.
                    bool isChecked = this.GetChecked(originalCommand);

                    // Any redundancy value other than ActiveRedundancy or CpuRedundancy leaves
                    // both POUs untouched.
                    if (RedundancyHelper.GetRedundancyInfo(project.Handle) == RedundancyInfoEnum.ActiveRedundancy)
                    {
                        if (mainPrgGuid != System.Guid.Empty)
                        {
                            // The guard is lifted before GetObjectToModify fetches MainPrg for
                            // editing, and the finally block decides whether it is restored.
                            preventObjectModification.Suspend(mainPrgGuid);
                            
                            IMetaObject iMetaObject = SystemInstances.ObjectMgr.GetObjectToModify(project.Handle, mainPrgGuid);
                            IPOUObject mainPrg = iMetaObject.Object as IPOUObject;
                            // Interface holds the variable declarations and Implementation the ST
                            // body, and both are edited through their TextDocument.Text.
                            ITextVarDeclObject iTextVarDeclObject = mainPrg.Interface as ITextVarDeclObject;

                            if (isChecked)
                            {
                                // Rebuilds the declaration text line by line, rejoined with '\n'.
                                // Example: the lines "PROGRAM MainPrg", "VAR", "", "", "END_VAR"
                                // become "PROGRAM MainPrg\nVAR\n" followed by the simulation
                                // declaration, then "\n\nEND_VAR\n", because the second blank line
                                // is dropped.
                                StringReader reader = new StringReader(iTextVarDeclObject.TextDocument.Text);
                                StringBuilder stringBuilder = new StringBuilder(string.Empty);
                                string previousLine = null;
                                while (true)
                                {
                                    string text = reader.ReadLine();
                                    if (text == null)
                                    {
                                        break;
                                    }
                                    // The first line is copied unchanged, so a VAR on the very
                                    // first line gets no insertion.
                                    if (previousLine == null)
                                    {
                                        stringBuilder.Append(text + '\n');
                                    }
                                    else if (comparer.Equals(text, "VAR") && text.Equals("\t") == false)
                                    {
                                        // This matches whole lines only, so indented or
                                        // trailing-space forms of VAR fall through to the plain
                                        // copy branch and get no insertion.
                                        stringBuilder.Append(text + '\n' + Strings.MainPrgRedundancyInterfaceSimulation + '\n');
                                    }
                                    else if ((string.IsNullOrEmpty(text) == false) &&
                                             text.Equals("\t") == false)
                                    {
                                        // Any line with content is copied. A line of spaces counts
                                        // as content here; only an empty line or a single tab
                                        // counts as blank.
                                        stringBuilder.Append(text + '\n');
                                    }
                                    else if ((string.IsNullOrEmpty(previousLine) == false) &&
                                             previousLine.Equals("\t") == false)
                                    {
                                        // An empty or single-tab line survives only right after a
                                        // line with content, so a run of blank lines shrinks to
                                        // one.
                                        stringBuilder.Append(text + '\n');
                                    }
                                    // previousLine holds the input line, not what was written, and
                                    // drives the blank-line rule above.
                                    previousLine = text;
                                }
                                // The rebuilt declaration is written back before the body is read.
                                // Both edits happen on the same object obtained for modification.
                                iTextVarDeclObject.TextDocument.Text = stringBuilder.ToString();

                                // In the body pass, a whole line equal, ignoring case, to one of
                                // four normal redundancy lines is replaced by its simulation
                                // counterpart, covering both old and new forms. With no first-line
                                // branch here, blank lines at the very start are dropped, because
                                // a null previousLine counts as empty.
                                reader = new StringReader((mainPrg.Implementation as ISTImplementationObject).TextDocument.Text);
                                stringBuilder = new StringBuilder(string.Empty);
                                previousLine = null;
                                while (true)
                                {
                                    string text = reader.ReadLine();
                                    if (text == null)
                                    {
                                        break;
                                    }
                                    // The checks run in this order and the first match wins. A
                                    // replaced line is emitted in place of the original text, not
                                    // beside it.
                                    if (comparer.Equals(text, Strings.MainPrgRedundancyFB) && text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(Strings.MainPrgRedundancyFBSimulation + '\n');
                                    }
                                    else if (comparer.Equals(text, Strings.MainPrgRedundancyFBOld) && text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(Strings.MainPrgRedundancyFBSimulationOld + '\n');
                                    }
                                    else if (comparer.Equals(text, Strings.MainPrgRedundancyIF) && text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(Strings.MainPrgRedundancyIFSimulation + '\n');
                                    }
                                    else if (comparer.Equals(text, Strings.MainPrgRedundancyIFOld) && text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(Strings.MainPrgRedundancyIFSimulationOld + '\n');
                                    }
                                    else if ((string.IsNullOrEmpty(text) == false) &&
                                             text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(text + '\n');
                                    }
                                    else if ((string.IsNullOrEmpty(previousLine) == false) &&
                                             previousLine.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(text + '\n');
                                    }
                                    previousLine = text;
                                }
                                (mainPrg.Implementation as ISTImplementationObject).TextDocument.Text = stringBuilder.ToString();
                            }
                            else
                            {
                                // This reverses the insertion. Except on the first line, any line
                                // equal to the simulation declaration after both are trimmed of
                                // spaces (not tabs) is dropped. Blank-line shrinking works as in
                                // the checked pass.
                                StringReader reader = new StringReader(iTextVarDeclObject.TextDocument.Text);
                                StringBuilder stringBuilder = new StringBuilder(string.Empty);
                                string previousLine = null;
                                while (true)
                                {
                                    string text = reader.ReadLine();
                                    if (text == null)
                                    {
                                        break;
                                    }
                                    if (previousLine == null)
                                    {
                                        stringBuilder.Append(text + '\n');
                                    }
                                    else if (comparer.Equals(text.Trim(new[] { ' ' }), Strings.MainPrgRedundancyInterfaceSimulation.Trim(new[] { ' ' })) && text.Equals("\t") == false)
                                    {
                                        // Appending the empty string drops the line. previousLine
                                        // still becomes the dropped line, so a blank line right
                                        // after it is kept.
                                        stringBuilder.Append(string.Empty);
                                    }
                                    else if ((string.IsNullOrEmpty(text) == false) &&
                                        text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(text + '\n');
                                    }
                                    else if ((string.IsNullOrEmpty(previousLine) == false) &&
                                             previousLine.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(text + '\n');
                                    }
                                    previousLine = text;
                                }
                                iTextVarDeclObject.TextDocument.Text = stringBuilder.ToString();

                                // The body pass maps each simulation form back to its normal or
                                // old counterpart, the inverse of the checked mapping.
                                reader = new StringReader((mainPrg.Implementation as ISTImplementationObject).TextDocument.Text);
                                stringBuilder = new StringBuilder(string.Empty);
                                previousLine = null;
                                while (true)
                                {
                                    string text = reader.ReadLine();
                                    if (text == null)
                                    {
                                        break;
                                    }
                                    if (comparer.Equals(text, Strings.MainPrgRedundancyFBSimulation) && text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(Strings.MainPrgRedundancyFB + '\n');
                                    }
                                    else if (comparer.Equals(text, Strings.MainPrgRedundancyFBSimulationOld) && text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(Strings.MainPrgRedundancyFBOld + '\n');
                                    }
                                    else if (comparer.Equals(text, Strings.MainPrgRedundancyIFSimulation) && text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(Strings.MainPrgRedundancyIF + '\n');
                                    }
                                    else if (comparer.Equals(text, Strings.MainPrgRedundancyIFSimulationOld) && text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(Strings.MainPrgRedundancyIFOld + '\n');
                                    }
                                    else if ((string.IsNullOrEmpty(text) == false) &&
                                        text.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(text + '\n');
                                    }
                                    else if ((string.IsNullOrEmpty(previousLine) == false) &&
                                             previousLine.Equals("\t") == false)
                                    {
                                        stringBuilder.Append(text + '\n');
                                    }
                                    previousLine = text;
                                }
                                (mainPrg.Implementation as ISTImplementationObject).TextDocument.Text = stringBuilder.ToString();
                            }
                            // The edited MainPrg is handed back to the object manager only after
                            // both texts are rewritten.
                            SystemInstances.ObjectMgr.SetObject(iMetaObject, true);
                            // This returns from inside try, and the finally block still runs and
                            // handles the guards.
                            return;
                        }
                    }
                    else if (RedundancyHelper.GetRedundancyInfo(project.Handle) == RedundancyInfoEnum.CpuRedundancy)
                    {
                        // Unlike the active-redundancy branch, whole texts are replaced with fixed
                        // content, so anything else written in them is overwritten. MainPrg and
                        // ProtPrg are handled independently, each only if its GUID is not empty.
                        if (mainPrgGuid != System.Guid.Empty)
                        {
                            preventObjectModification.Suspend(mainPrgGuid);

                            IMetaObject iMetaObject = SystemInstances.ObjectMgr.GetObjectToModify(project.Handle, mainPrgGuid);
                            IPOUObject mainPrg = iMetaObject.Object as IPOUObject;
                            ITextVarDeclObject iTextVarDeclObject = mainPrg.Interface as ITextVarDeclObject;
                            // isChecked picks the simulation or normal variant, for the
                            // declaration and the body alike.
                            iTextVarDeclObject.TextDocument.Text = isChecked ? ProductInformationInfo.MainPrgInterfaceCpuRedundancySimulation : ProductInformationInfo.MainPrgInterfaceCpuRedundancy;
                            (mainPrg.Implementation as ISTImplementationObject).TextDocument.Text = isChecked ? ProductInformationInfo.MainPrgImplementationCpuRedundancySimulation : ProductInformationInfo.MainPrgImplementationCpuRedundancy;
                            SystemInstances.ObjectMgr.SetObject(iMetaObject, true);
                        }

                        if (protPrgGuid != System.Guid.Empty)
                        {
                            // Only ProtPrg's body is replaced; its declaration is left as it is.
                            preventObjectModification.Suspend(protPrgGuid);

                            IMetaObject iMetaObject = SystemInstances.ObjectMgr.GetObjectToModify(project.Handle, protPrgGuid);
                            IPOUObject protPrg = iMetaObject.Object as IPOUObject;
                            (protPrg.Implementation as ISTImplementationObject).TextDocument.Text = isChecked ? ProductInformationInfo.ProtPrgImplementationCpuRedundancySimulation : ProductInformationInfo.ProtPrgImplementationCpuRedundancy;
                            // Each POU is fetched, edited and handed back on its own, so MainPrg
                            // is committed before ProtPrg is touched.
                            SystemInstances.ObjectMgr.SetObject(iMetaObject, true);
                        }
                    }
                }
                finally
                {
                    // Resume is attempted for both GUIDs whichever branch ran, unless the matching
                    // option is true; a true option leaves that POU unlocked.
                    if (!ConfigurationOptions.UnlockMainPrg.Value)
                    {
                        preventObjectModification.Resume(mainPrgGuid);
                    }
                    if (!ConfigurationOptions.UnlockProtProg.Value)
                    {
                        preventObjectModification.Resume(protPrgGuid);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the IStandardCommand2 overload, which is told whether the call came from a context
        /// menu, when the original implements it, and the parameterless form otherwise.
        /// </summary>
        public string[] CreateBatchArguments(bool bInvokedByContextMenu, IToggleCommand originalCommand)
        {
            IStandardCommand2 standardCommand = originalCommand as IStandardCommand2;
            if (standardCommand == null)
            {
                return originalCommand.CreateBatchArguments();
            }
            return standardCommand.CreateBatchArguments(bInvokedByContextMenu);
        }

        /// <summary>
        /// An argument that is not an IToggleCommand, or is null, reads as unchecked because the
        /// as-cast yields null.
        /// </summary>
        public bool GetChecked(ICommand command)
        {
            IToggleCommand toggleCommand = command as IToggleCommand;
            return toggleCommand != null && this.GetChecked(toggleCommand);
        }

        public bool GetChecked(IToggleCommand originalCommand)
        {
            return originalCommand.Checked;
        }

        public bool GetRadioCheck(IToggleCommand originalCommand)
        {
            return originalCommand.RadioCheck;
        }

        #endregion

        #region ICustomizedCommand Members

        /// <summary>
        /// This and the following members forward to the original command unchanged, except
        /// GetEnabled.
        /// </summary>
        public void AddedToUI(ICommand originalCommand)
        {
            originalCommand.AddedToUI();
        }

        public string[] GetBatchCommand(ICommand originalCommand)
        {
            return originalCommand.BatchCommand;
        }

        public System.Guid GetCategory(ICommand originalCommand)
        {
            return originalCommand.Category;
        }

        public string GetDescription(ICommand originalCommand)
        {
            return originalCommand.Description;
        }

        /// <summary>
        /// With no primary project, or when the toggle is already checked, the original command's
        /// Enabled is returned unchanged.
        /// </summary>
        public bool GetEnabled(ICommand originalCommand)
        {
            IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
            if (primaryProject != null)
            {
                // Only switching from unchecked is blocked, so a checked toggle still defers to
                // the original's Enabled and can be switched back.
                if (!this.GetChecked(originalCommand))
                {
                    // A project with a Modbus TCP head CPU cannot enter simulation through this
                    // command.
                    if (DiagramEditor.Plugin.Specials.ModbusTcpHeads.Helper.HasModbusTcpHeadCpu(primaryProject.Handle))
                    {
                        return false;
                    }
                }
            }
            return originalCommand.Enabled;
        }

        public Icon GetLargeIcon(ICommand originalCommand)
        {
            return originalCommand.LargeIcon;
        }

        public string GetName(ICommand originalCommand)
        {
            return originalCommand.Name;
        }

        public Icon GetSmallIcon(ICommand originalCommand)
        {
            return originalCommand.SmallIcon;
        }

        public string GetToolTipText(ICommand originalCommand)
        {
            return originalCommand.ToolTipText;
        }

        public void RemovedFromUI(ICommand originalCommand)
        {
            originalCommand.RemovedFromUI();
        }

        #endregion
    }
}
