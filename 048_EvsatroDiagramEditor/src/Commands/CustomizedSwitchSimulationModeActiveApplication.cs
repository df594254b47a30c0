/*
 * Extends the built-in simulation-mode toggle for the active application: after the original
 * command runs, it reads the toggle's checked state and, for a CPU device using redundancy,
 * rewrites the MainPrg POU (and, for smart redundancy, also ProtPrg) into or out of its simulation
 * form. V2 and V3 redundancy edit the existing declaration and structured text line by line,
 * swapping known statements and adding or removing one declaration line. Smart redundancy replaces
 * the texts wholesale with stored templates. Modification protection on the edited POUs is
 * suspended around the edits and resumed in a finally block. GetEnabled can refuse to enable the
 * command; the other members forward to the original command.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.POUObject;
using Protocols.PreventModification;
using _3S.ElreVia.STObject;
using _3S.ElreVia.VarDeclObject;
using CodeBase.Enuns;
using CodeBase.Helper;
using CodeObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using Evsatro.Utilities;
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Evsatro.DiagramEditor.Specials.ModbusTcpHeads;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{4d1e3e3f-985f-4fbf-8a3a-4197421104a7}")]
    public class CustomizedSwitchSimulationModeActiveApplication : ICustomizedToggleCommand, ICustomizedCommand
    {
        /// <summary>
        /// Identifies the built-in command whose behaviour this type wraps.
        /// </summary>
        public Guid OriginalCommandGuid
        {
            get
            {
                return CodesysGuids.OriginalSwitchSimulationModeActiveApplication;
            }
        }

        public bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return originalCommand.IsVisible(isContextMenu);
        }
        public void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // Ordinal and case-insensitive, so "var" and "Var" also match "VAR", and template
            // lines match whatever their letter case.
            StringComparer stringComparer = StringComparer.OrdinalIgnoreCase;

            // The original command runs first, so the checked state read below is the one it
            // leaves, and the POU edits follow that state.
            originalCommand.ExecuteBatch(arguments);
            IProject project = AP.PrimaryProject;
            IMetaObjectStub activeApplication = Finder.GetActiveApplication(project);
            IMetaObjectStub cpudevice = AP.NextoSystem.GetCpuDeviceFrom(activeApplication);

            // This return comes before the try block, so no POU is suspended or resumed when there
            // is no CPU device.
            if (cpudevice == null || !AP.NextoSystem.Looks.Cpu.IsDevice(cpudevice))
            {
                return;
            }
            IPreventObjectModification prevent = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();
            // Both POUs are looked up by name; either can be null, and each branch checks for null
            // before using it.
            IMetaObjectStub mainPrgMeta = Finder.GetPouFrom(activeApplication, "MainPrg");
            IMetaObjectStub prtPrgMeta = Finder.GetPouFrom(activeApplication, "ProtPrg");
            try
            {
                bool activeSimulationMode = GetChecked(originalCommand);
                RedundancyInfoEnum redundancyInfoEnum = RedundancyHelper.GetRedundancyInfoFrom(activeApplication);
                // Only V2, V3 and smart redundancy lead to edits; any other redundancy value
                // leaves both POUs as they are.
                if (redundancyInfoEnum == RedundancyInfoEnum.V2Redundancy || redundancyInfoEnum == RedundancyInfoEnum.V3Redundancy)
                {
                    if (!(mainPrgMeta is null))
                    {
                        // Suspending protection lets the POU be rewritten below; the finally block
                        // decides whether it is resumed.
                        prevent.Suspend(mainPrgMeta.ObjectGuid);
                        IPOUObject prgObject = AP.Deps.ObjectMgr.GetObjectToRead(project.Handle, mainPrgMeta.ObjectGuid).Object as IPOUObject;
                        ITextVarDeclObject textVarDecl = prgObject.Interface as ITextVarDeclObject;
                        if (activeSimulationMode)
                        {
                            // Into simulation: the declaration is copied line by line, the
                            // simulation interface line is inserted after each VAR line, and runs
                            // of blank lines are collapsed.
                            StringReader reader = new StringReader(textVarDecl.TextDocument.Text);
                            StringBuilder updatedDeclaration = new StringBuilder(string.Empty);
                            string previousLine = null;
                            string currentLine;
                            while ((currentLine = reader.ReadLine()) != null)
                            {
                                // The first line is always kept, even when it is blank or a tab.
                                if (previousLine is null)
                                {
                                    updatedDeclaration.Append(currentLine + "\n");
                                }
                                else if (stringComparer.Equals(currentLine, "VAR") && !stringComparer.Equals(currentLine, "\t"))
                                {
                                    // Only a line that is exactly VAR, ignoring case, matches; "
                                    // VAR" or "VAR_INPUT" do not, and each matching line gets its
                                    // own inserted line.
                                    updatedDeclaration.Append(currentLine + "\n" + Strings.MainPrgRedundancyInterfaceSimulation + "\n");
                                }
                                else if (!string.IsNullOrEmpty(currentLine) && !stringComparer.Equals(currentLine, "\t"))
                                {
                                    updatedDeclaration.Append(currentLine + "\n");
                                }
                                else if (!string.IsNullOrEmpty(previousLine) && !stringComparer.Equals(previousLine, "\t"))
                                {
                                    // A blank or tab-only line is kept only when the line before
                                    // it is neither: for lines "A", "", "", "B" the result is
                                    // "A\n\n" followed by "B\n", so one blank line survives.
                                    updatedDeclaration.Append(currentLine + "\n");
                                }
                                previousLine = currentLine;
                            }

                            // The implementation pass replaces five known redundancy statements
                            // with their simulation counterparts when a line matches one of them
                            // exactly, ignoring case; leading or trailing spaces prevent a match.
                            StringReader readerST = new StringReader((prgObject.Implementation as ISTImplementationObject).TextDocument.Text);
                            StringBuilder updatedST = new StringBuilder(string.Empty);
                            // With previousLine reset to null and no first-line branch in this
                            // loop, a leading blank line of the implementation is dropped.
                            previousLine = null;
                            string currentLineST;
                            while ((currentLineST = readerST.ReadLine()) != null)
                            {
                                if (stringComparer.Equals(currentLineST, Strings.MainPrgRedundancyFB) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(Strings.MainPrgRedundancyFBSimulation + "\n");
                                }
                                else if (stringComparer.Equals(currentLineST, Strings.MainPrgRedundancyFBOld) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(Strings.MainPrgRedundancyFBSimulationOld + "\n");
                                }
                                else if (stringComparer.Equals(currentLineST, Strings.MainPrgRedundancyIF) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(Strings.MainPrgRedundancyIFSimulation + "\n");
                                }
                                else if (stringComparer.Equals(currentLineST, Strings.MainPrgRedundancyIFOld) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(Strings.MainPrgRedundancyIFSimulationOld + "\n");
                                }
                                else if (stringComparer.Equals(currentLineST, Strings.XtormMainPrgRedundancyIF) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(Strings.XtormMainPrgRedundancyIFSimulation + "\n");
                                }
                                else if (!string.IsNullOrEmpty(currentLineST) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(currentLineST + "\n");
                                }
                                else if (!string.IsNullOrEmpty(previousLine) && !stringComparer.Equals(previousLine, "\t"))
                                {
                                    updatedST.Append(currentLineST + "\n");
                                }
                                previousLine = currentLineST;
                            }

                            // Both rewritten texts are written back in one call, only after both
                            // passes are done.
                            PouHelper.UpdatePouST(mainPrgMeta, updatedDeclaration.ToString(), updatedST.ToString());
                            reader.Dispose();
                            readerST.Dispose();
                        }
                        else
                        {
                            // Out of simulation: the same copy rules apply, but the inserted
                            // interface line is removed instead of added.
                            StringReader reader = new StringReader(textVarDecl.TextDocument.Text);
                            StringBuilder updatedDeclaration = new StringBuilder(string.Empty);
                            string previousLine = null;
                            string currentLine;
                            while ((currentLine = reader.ReadLine()) != null)
                            {
                                if (previousLine is null)
                                {
                                    updatedDeclaration.Append(currentLine + "\n");
                                }
                                else if (stringComparer.Equals(currentLine.Trim(' '), Strings.MainPrgRedundancyInterfaceSimulation.Trim(' ')) && !stringComparer.Equals(currentLine, "\t"))
                                {
                                    // Appending nothing drops the line. Trim(' ') strips only
                                    // spaces, so a line indented with a tab does not match and is
                                    // kept.
                                    updatedDeclaration.Append(string.Empty);
                                } 
                                else if (!string.IsNullOrEmpty(currentLine) && !stringComparer.Equals(currentLine, "\t"))
                                {
                                    updatedDeclaration.Append(currentLine + "\n");
                                }
                                else if (!string.IsNullOrEmpty(previousLine) && !stringComparer.Equals(previousLine, "\t"))
                                {
                                    updatedDeclaration.Append(currentLine + "\n");
                                }
                                previousLine = currentLine;
                            }

                            StringReader readerST = new StringReader((prgObject.Implementation as ISTImplementationObject).TextDocument.Text);
                            StringBuilder updatedST = new StringBuilder(string.Empty);
                            previousLine = null;
                            string currentLineST;
                            while ((currentLineST = readerST.ReadLine()) != null)
                            {
                                // Reverses the five replacements made when entering simulation,
                                // mapping each simulation statement back to its normal form.
                                if (stringComparer.Equals(currentLineST, Strings.MainPrgRedundancyFBSimulation) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(Strings.MainPrgRedundancyFB + "\n");
                                }
                                else if (stringComparer.Equals(currentLineST, Strings.MainPrgRedundancyFBSimulationOld) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(Strings.MainPrgRedundancyFBOld + "\n");
                                }
                                else if (stringComparer.Equals(currentLineST, Strings.MainPrgRedundancyIFSimulation) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(Strings.MainPrgRedundancyIF + "\n");
                                }
                                else if (stringComparer.Equals(currentLineST, Strings.MainPrgRedundancyIFSimulationOld) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(Strings.MainPrgRedundancyIFOld + "\n");
                                }
                                else if (stringComparer.Equals(currentLineST, Strings.XtormMainPrgRedundancyIFSimulation) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(Strings.XtormMainPrgRedundancyIF + "\n");
                                }
                                else if (!string.IsNullOrEmpty(currentLineST) && !stringComparer.Equals(currentLineST, "\t"))
                                {
                                    updatedST.Append(currentLineST + "\n");
                                }
                                else if (!string.IsNullOrEmpty(previousLine) && !stringComparer.Equals(previousLine, "\t"))
                                {
                                    updatedST.Append(currentLineST + "\n");
                                }
                                previousLine = currentLineST;
                            }

                            // Writes back the declaration without the simulation line and the
                            // restored implementation.
                            PouHelper.UpdatePouST(mainPrgMeta, updatedDeclaration.ToString(), updatedST.ToString());
                            reader.Dispose();
                            readerST.Dispose();
                        }
                    }
                }
                else if (RedundancyHelper.GetRedundancyInfoFrom(activeApplication) == RedundancyInfoEnum.SmartRedundancy)
                {
                    if (!(mainPrgMeta is null))
                    {
                        prevent.Suspend(mainPrgMeta.ObjectGuid);
                        // Checked selects the simulation interface and implementation; unchecked
                        // selects the normal CPU-redundancy interface and the Xtorm implementation
                        // template.
                        string mainPgrInterfaceText = activeSimulationMode == true ? ProductInformationInfo.MainPrgInterfaceCpuRedundancySimulation : ProductInformationInfo.MainPrgInterfaceCpuRedundancy;
                        string mainPrgImplementationText = activeSimulationMode == true ? ProductInformationInfo.MainPrgImplementationCpuRedundancySimulation : ProductInformationInfo.XtormMainPrgImplementationCpuRedundancy;
                        PouHelper.UpdatePouST(mainPrgMeta, mainPgrInterfaceText, mainPrgImplementationText);
                    }

                    if (!(prtPrgMeta is null))
                    {
                        prevent.Suspend(prtPrgMeta.ObjectGuid);
                        // Only the implementation is chosen by mode; the interface is passed as
                        // null.
                        string protPgrInterfaceText = null;
                        string protPrgImplementationText = activeSimulationMode == true ? ProductInformationInfo.ProtPrgImplementationCpuRedundancySimulation : ProductInformationInfo.ProtPrgImplementationCpuRedundancy;
                        PouHelper.UpdatePouST(prtPrgMeta, protPgrInterfaceText, protPrgImplementationText);
                    }
                }
            }
            finally
            {
                // Runs even if an edit throws. When the matching configuration option is set,
                // Resume is skipped, so that POU stays open to modification after the command.
                if (!ConfigurationOptions.UnlockMainPrg.Value && !(mainPrgMeta is null))
                {
                    prevent.Resume(mainPrgMeta.ObjectGuid);
                }
                if (!ConfigurationOptions.UnlockProtProg.Value && !(prtPrgMeta is null))
                {
                    prevent.Resume(prtPrgMeta.ObjectGuid);
                }
            }
        }
        /// <summary>
        /// Prefers the IStandardCommand2 overload, which receives the context-menu flag; other
        /// commands fall back to the overload without it.
        /// </summary>
        public string[] CreateBatchArguments(bool bInvokedByContextMenu, IToggleCommand originalCommand)
        {
            IStandardCommand2 command2 = originalCommand as IStandardCommand2;
            if (command2 == null)
            {
                return originalCommand.CreateBatchArguments();
            }
            return command2.CreateBatchArguments(bInvokedByContextMenu);
        }
        /// <summary>
        /// Returns false for a command that is not an IToggleCommand, so a non-toggle command
        /// counts as unchecked.
        /// </summary>
        public bool GetChecked(ICommand command)
        {
            IToggleCommand command2 = command as IToggleCommand;
            return command2 != null && this.GetChecked(command2);
        }
        public bool GetChecked(IToggleCommand originalCommand)
        {
            return originalCommand.Checked;
        }
        public bool GetRadioCheck(IToggleCommand originalCommand)
        {
            return originalCommand.RadioCheck;
        }
        /// <summary>
        /// Adding to and removing from the UI, and the icon, name, category and text getters,
        /// forward unchanged to the original command.
        /// </summary>
        public void AddedToUI(ICommand originalCommand)
        {
            originalCommand.AddedToUI();
        }
        public string[] GetBatchCommand(ICommand originalCommand)
        {
            return originalCommand.BatchCommand;
        }
        public Guid GetCategory(ICommand originalCommand)
        {
            return originalCommand.Category;
        }
        public string GetDescription(ICommand originalCommand)
        {
            return originalCommand.Description;
        }
        /// <summary>
        /// While the toggle is unchecked, the command is disabled if the helper reports a Modbus
        /// TCP head target acting as fieldbus head; once checked, it follows the original command's
        /// Enabled, so it can still be switched off.
        /// </summary>
        public bool GetEnabled(ICommand originalCommand)
        {
            IProject activeProject = AP.Deps.Engine.Projects.PrimaryProject;
            if (!GetChecked(originalCommand) && Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(activeProject))
            {
                return false;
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
        /// <summary>
        /// Forwards removal from the UI to the original command, matching AddedToUI.
        /// </summary>
        public void RemovedFromUI(ICommand originalCommand)
        {
            originalCommand.RemovedFromUI();
        }
    }
}
