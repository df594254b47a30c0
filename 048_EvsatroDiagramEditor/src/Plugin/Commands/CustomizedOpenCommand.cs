/*
 * Replaces the host's open command with a version that picks a file through a dialog and opens
 * only project or library files through the original command. It then checks the loaded primary
 * project before keeping it. A project that is invalid, incompatible with the license, or holding
 * imported objects under an unsuitable operation mode is closed and reported as an error.
 * Otherwise the project is saved or its undo history is cleared, and the diagram editor is opened.
 * The static OpenProject flag is true only while ExecuteBatch runs, including during the original
 * load.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Controls;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.PlcLogicObject;
using _3S.ElreVia.POUObject;
using Evsatro.Devices;
using Evsatro.Utilities;
using EvsatroResources = Evsatro.Resources;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{0005cef8-3187-4353-959b-601e9556b33a}")]
    public class CustomizedOpenCommand : BaseOveriddenCommand
    {
        #region Fields
        /// <summary>
        /// Set at the start of ExecuteBatch and cleared in its finally block; the public setter
        /// lets other code change it too.
        /// </summary>
        private static bool _openProject;
        #endregion

        #region Properties
        public static bool OpenProject
        {
            get { return _openProject; }
            set { _openProject = value; }
        }

        public override Guid OriginalCommandGuid => CodesysGuids.OriginalOpenCommandGuid;

        #endregion

        #region Override Properties

        /// <summary>
        /// 创建批处理命令参数
        /// </summary>
        /// <param name="isInvokedByContextMenu">命令是否通过上下文调用，即在解决方案树上点击右键</param>
        /// <param name="originalCommand">原始命令</param>
        /// <returns>批处理命令参数数组</returns>
        public override string[] CreateBatchArguments(bool isInvokedByContextMenu, IStandardCommand originalCommand)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = EvsatroResources.Strings.CustomizedOpenCommand_FileFilter;
                // FilterIndex is one-based, so this selects the second filter pair in the resource
                // filter string.
                openFileDialog.FilterIndex = 2;
                if (openFileDialog.ShowDialog(SystemInstances.FrameForm) == DialogResult.OK)
                {
                    // The second argument is the empty GUID as a string; null is returned when the
                    // dialog is not confirmed with OK.
                    return new[] { openFileDialog.FileName, Guid.Empty.ToString() };
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        #region Override ICommand

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // Captured before any view or project is closed, so it records whether a project was
            // primary when the command began. It is used at the end to decide whether to request
            // code generation.
            bool isPrimaryProject = SystemInstances.Engine.Projects.PrimaryProject != null;
            _openProject = true;
            try
            {
                // The project extension is matched with a culture-sensitive, case-sensitive
                // comparison, while ".library" ignores case; for example, "lib.LIBRARY" is
                // accepted.
                if (arguments.Length >= 1
                    && (arguments[0].EndsWith(CoDeSysProjectOption.ExtMTProj, StringComparison.CurrentCulture)
                        || arguments[0].EndsWith(".library", StringComparison.OrdinalIgnoreCase)))
                {
                    if (CurrentEditor != null)
                    {
                        SystemInstances.Engine.Frame.CloseView(CurrentEditor);
                    }
                    // Views are closed and IsInvalidProject is reset before the original open, so
                    // the flag read afterwards reflects only this load.
                    CodeBase.CommonCode.CloseAllViews();
                    CoDeSysDeviceHelper.IsInvalidProject = false;
                    originalCommand.ExecuteBatch(arguments);

                    #region 处理打开的工程
                    // Read again after the original command; null means nothing became primary,
                    // and every check below is skipped.
                    IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                    if (project != null)
                    {
                        //判断是否是Altus的工程
                        if (!ProjectValidator.IsValidProject(project))
                        {
                            // The project is closed before the throw. The CancelException is
                            // caught below and shown as an error, and finally still clears
                            // _openProject.
                            BehavioralHooks.ProjectClose();
                            throw new CancelException(EvsatroResources.Strings.BehavioralHooks_OperationCanceled);
                        }
                        //检查license
                        IDeviceObject cpudevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);//获取cpu设备
                        // This check fails only when a CPU device exists, its identification is
                        // not license-compatible, and the load has not already flagged the project
                        // invalid.
                        if (cpudevice != null && !AP.Deps.LicenseFeatures.IsDeviceCompatibleToLicense(cpudevice.DeviceIdentification) && !CoDeSysDeviceHelper.IsInvalidProject)
                        {
                            IDeviceObject device = CoDeSysDeviceHelper.GetNextoPlcDevice(project.Handle, false);
                            if (device != null)
                            {
                                Guid deviceVisulizationId = device.MetaObject.ObjectGuid;
                                if (deviceVisulizationId != Guid.Empty)
                                {
                                    // Before closing, the project's active application is set to
                                    // the application object found for the device's object GUID,
                                    // if there is one.
                                    IMetaObjectStub stubVisualization = CoDeSysDeviceHelper.FindObjectInProject(
                                                                                                project.Handle,
                                                                                                deviceVisulizationId,
                                                                                                typeof(IApplicationObject));

                                    if (stubVisualization != null)
                                    {
                                        Guid visualizationId = stubVisualization.ObjectGuid;
                                        project.ActiveApplication = visualizationId;
                                    }
                                }
                            }

                            // The current operation mode is passed as the format argument of the
                            // error message.
                            string mode = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;

                            BehavioralHooks.ProjectClose();
                            throw new CancelException(EvsatroResources.Strings.CustomizedOpenProject_VersionLite, mode);
                        }

                        //检查版本是否是Lite版
                        SafetySupport.IObjectsImportedManager importInterface = SafetySupport.Plugin.AP.ObjectsImported;
                        // A project with imported objects is kept only when the mode is exactly
                        // "Advanced" or "Professional" (an ordinal, case-sensitive comparison).
                        if (importInterface != null && importInterface.AreObjectsImported)
                        {
                            string productMode = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;
                            if (!productMode.Equals("Advanced") && !productMode.Equals("Professional"))
                            {
                                BehavioralHooks.ProjectClose();
                                throw new CancelException(EvsatroResources.Strings.CustomizedOpenProject_VersionLite, productMode);
                            }
                        }

                        // A load cancelled by hooks or flagged invalid is closed without throwing,
                        // so no error is shown; the editor step below then finds no primary
                        // project.
                        if (BehavioralHooks.CancelProjectLoad || CoDeSysDeviceHelper.IsInvalidProject)
                        {
                            //需求代码1137082
                            BehavioralHooks.ProjectClose();
                        }
                        else
                        {
                            // With auto-save on load, the project is saved only if CanSaveProject
                            // allows it. Without auto-save, the primary project's undo stack is
                            // cleared, so the opened project starts with no undo history.
                            if (BehavioralHooks.AutoSaveProjectOnLoad)    //自动保存
                            {
                                if (CoDeSysDeviceHelper.CanSaveProject && project != null)
                                {
                                    project.Save();
                                }
                            }
                            else
                            {
                                CustomizedNewCommand.ClearPrimaryProjectUndoStack();
                            }
                        }
                        //打开编辑器
                        if (CurrentEditor == null)
                        {
                            // Read again because ProjectClose above may have left no primary
                            // project.
                            project = SystemInstances.Engine.Projects.PrimaryProject;
                            if (project != null)
                            {
                                AP.Deps.DiagramEditorService.OpenDiagramEditorIfNeeded(project.Handle);
                            }
                        }
                    }

                    //集成开发工具打开工程时会关闭当前工程，而标准打开工程时不会关在当前工程
                    if (isPrimaryProject && !DiagramEditorWrapper.IsProjectClosed)
                    {
                        //集成开发工具打开工程时会自动生成代码
                    }
                    else
                    {
                        //标准打开文件时手动生成代码
                        CoDeSysDeviceHelper.IsGenerateCode = true;
                        // Cleared after code generation is requested, so a later open is not
                        // treated as following a closed project unless the flag is set again.
                        DiagramEditorWrapper.IsProjectClosed = false;
                    }
                    #endregion
                }
                else
                {
                    // Any other file only produces a warning naming its extension; for example,
                    // "plan.txt" reports ".txt".
                    VeltebexMessageBox.ShowWarning(string.Format(CultureInfo.InvariantCulture, EvsatroResources.Strings.CustomizedOpenCommand_IncorrectFile, Path.GetExtension(arguments[0])));
                }
            }
            catch (CancelException e)
            {
                // Only CancelException is caught and shown; other exceptions propagate after
                // finally runs.
                VeltebexMessageBox.ShowError(e.Message);
            }
            finally
            {
                // Runs on every exit path of this method, so OpenProject reads false once it
                // returns.
                _openProject = false;
            }
        }

        #endregion
    }
}
