/*
 * Replaces the properties command with an interactive-only version that opens the built-in
 * properties dialog wrapped in an editor that adds a device description field. Before the dialog
 * opens, the selected object's local exclude-from-build flag is cleared and saved. The wrapper,
 * CustomizedPropertiesDialog, forwards its IEditor calls to the dialog's inner editor. Its Reload
 * adds a description label and text box, fills the text box from a connector parameter of the
 * device, and enables or disables build and target memory controls by a configuration option. On a
 * committed save it writes a changed description back to a modifiable copy of the device; the
 * dialog result decides whether the editor manager commits.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using CodeBase;
    using CodeBase.Extensions;
    using CodeBase.Guids;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Utilities;

    /// <summary>
    /// Overriden device properties command.
    /// </summary>
    [TypeGuid("{3194aa83-f573-471d-9d7f-652b98bb35e9}")]
    public class CustomizedPropertiesCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// Identifier of the replaced properties command, returned through OriginalCommandGuid.
        /// </summary>
        private static readonly Guid OriginalPropertiesCommandGuid = new Guid("{748e63e2-68e6-4364-b7dc-8c09a4891a15}");

        /// <inheritdoc/>
        public override Guid OriginalCommandGuid
        {
            get { return OriginalPropertiesCommandGuid; }
        }

        /// <inheritdoc/>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // A null argument array is rejected before any other check.
            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }

            // The command takes no arguments; the exception receives the count given and the count
            // allowed, which is zero.
            if (arguments.Length != 0)
            {
                throw new BatchTooManyArgumentsException(originalCommand.BatchCommand, arguments.Length, 0);
            }

            // A null frame means there is no user interface to show the modal dialog in, so the
            // call fails as a non-interactive batch run.
            if (SystemInstances.Engine.Frame == null)
            {
                throw new BatchInteractiveException(originalCommand.BatchCommand);
            }

            // With nothing selected the command does nothing; the original command is never
            // executed here and only supplies its batch identifier and its assembly.
            if (SelectedSVNode != null)
            {
                AddDescriptionField(SelectedSVNode, originalCommand);
            }
        }

        /// <summary>
        /// Adds the description field to the properties dialog by modifying the Device Value, click on cancel will not update and save the value.
        /// </summary>
        /// <param name="selectedSVNode">Selected ISVNode</param>
        /// <param name="originalCommand">Original command</param>
        private static void AddDescriptionField(ISVNode selectedSVNode, ICommand originalCommand)
        {
            if (selectedSVNode != null)
            {
                 // The flag is cleared and saved before the dialog is built, so the dialog loads
                 // an object that is already included in the build.
                 ForceExcludeFromBuildOption(selectedSVNode.ProjectHandle, selectedSVNode.ObjectGuid);
                 // The dialog class is created by name from the assembly that defines the original
                 // command's type, and is used through IModalEditorView only.
                 IModalEditorView propertiesDialog =
                     Activator.CreateInstance(originalCommand.GetType().Assembly.GetType("_3S.CoDeSys.Frame.PropertiesDialog"))
                     as IModalEditorView;
                 var editor = new CustomizedPropertiesDialog(propertiesDialog);
                 editor.SetObject(selectedSVNode.ProjectHandle, selectedSVNode.ObjectGuid);
                 // Reload must follow SetObject, because it reloads the inner editor for the
                 // object just set and then alters and searches the dialog's form.
                 editor.Reload();
                 // The editor is registered with the editor manager before the modal dialog is
                 // shown; the save and close below go through the same manager.
                 SystemInstances.Engine.EditorManager.AddEditor(editor);
                 var dr = propertiesDialog.Form.ShowDialog(SystemInstances.FrameForm);
                 // SaveEditor is told to commit only when the dialog returned OK; Cancel or any
                 // other result passes false.
                 SystemInstances.Engine.EditorManager.SaveEditor(editor, dr == DialogResult.OK);
                 // The editor is closed after the save call, whatever the dialog returned.
                 SystemInstances.Engine.EditorManager.CloseEditor(editor);
            }
        }

        /// <summary>
        /// Reads the build property from the object's stub and writes only when the local
        /// exclude-from-build flag is set; a missing property or an already cleared flag leaves the
        /// object untouched.
        /// </summary>
        private static void ForceExcludeFromBuildOption(int projectHandle, Guid objectGuid)
        {
            IMetaObjectStub mostStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
            IBuildProperty3 buildProperty = mostStub.GetProperty(ObjectGuids.BuildPropertyGuid) as IBuildProperty3;
            if (buildProperty != null && buildProperty.ExcludeFromBuildLocal)
            {
                // The stub is used for reading, so a modifiable copy of the full object is taken,
                // and the property is fetched again from that copy because the instance read above
                // came from the stub.
                IMetaObject copy = mostStub.ToMetaObject(false).GetModifyCopy();
                buildProperty = copy.GetProperty(ObjectGuids.BuildPropertyGuid) as IBuildProperty3;
                buildProperty.ExcludeFromBuildLocal = false;
                copy.Save(true, null);
            }
        }

        /// <summary>
        /// Editor wrapper around the properties dialog: identity, object access and SetObject go
        /// straight to the dialog's inner editor, while Reload and Save add the description field
        /// and the tab adjustments.
        /// </summary>
        private class CustomizedPropertiesDialog : IEditor
        {
            private const string DescriptionTextBoxName = "desc";
            private const string NameTextBoxName = "_nameTextBox";
            /// <summary>
            /// Identifier of the connector parameter that holds the device description, looked up
            /// on the device's master tool connector in both Reload and Save.
            /// </summary>
            private const long DescriptionParameterId = 2231369732;
            private readonly IModalEditorView _propertiesDialog;
            /// <summary>
            /// Set while Save writes the description back, so a nested committed Save during that
            /// write skips the description step; Reload and the finally block in Save clear it.
            /// </summary>
            private bool _saving;

            public CustomizedPropertiesDialog(IModalEditorView originalPropertiesDialog)
            {
                this._propertiesDialog = originalPropertiesDialog;
            }

            public int ProjectHandle
            {
                get { return this._propertiesDialog.Editor.ProjectHandle; }
            }

            public Guid ObjectGuid
            {
                get { return this._propertiesDialog.Editor.ObjectGuid; }
            }

            public IMetaObject GetObjectToModify()
            {
                return this._propertiesDialog.Editor.GetObjectToModify();
            }

            public IMetaObject GetObjectToRead()
            {
                return this._propertiesDialog.Editor.GetObjectToRead();
            }

            public void Reload()
            {
                _saving = false;
                this._propertiesDialog.Editor.Reload();
                // AlterCommonTabComponents adds the text box named by DescriptionTextBoxName, so
                // it must run before the Find calls further down, which index the first match and
                // would fail on an empty result.
                AlterCommonTabComponents();
                AlterNVLTabComponents();
                var applicationStub = SystemInstances.ObjectMgr.GetMetaObjectStub(
                    ProjectHandle,
                    ObjectGuid);

                // The build and target memory tab changes need the object's stub; without one they
                // are skipped, but the description handling below still runs.
                if (applicationStub != null)
                {
                    AlterBuildTabComponents(applicationStub);

                    AlterTargetMemorySettingsTabComponents(applicationStub);
                }

                IDeviceObject device = this.GetObjectToRead().Object as IDeviceObject;
                // For objects that are not devices the added description text box keeps its
                // initial state: enabled and empty.
                if (device == null)
                {
                    return;
                }

                // A null result means the device has no description parameter on its master tool
                // connector.
                IParameter descriptionParameter = ParameterHelper.GetConnectorParameter(
                    DescriptionParameterId,
                    ParameterHelper.GetMasterToolConnector(device));

                if (descriptionParameter != null)
                {
                    // Both lookups search the whole form recursively and take the first match,
                    // cast to TextBox.
                    var descriptionTextbox = _propertiesDialog.Form.Controls.Find(
                            DescriptionTextBoxName,
                            true)[0] as TextBox;
                    var nameTextBox = this._propertiesDialog.Form.Controls.Find(
                            NameTextBoxName,
                            true)[0] as TextBox;

                    descriptionTextbox.Width = 290;
                    descriptionTextbox.MaxLength = 255; // Restrict Description upto 255 Characters.
                    // The text box starts with the parameter's current value, which Save later
                    // compares against to detect an edit.
                    descriptionTextbox.Text = descriptionParameter.Value;

                    nameTextBox.MaxLength = 255; // Restrict Display Name upto 255 Characters.
                }
                else
                {
                    var descriptionTextbox =
                        _propertiesDialog.Form.Controls.Find(DescriptionTextBoxName, true)[0] as TextBox;
                    var nameTextBox =
                        _propertiesDialog.Form.Controls.Find(NameTextBoxName, true)[0] as TextBox;

                    // Without a description parameter the field stays visible but is disabled, so
                    // nothing can be typed into it.
                    descriptionTextbox.Enabled = false;

                    nameTextBox.MaxLength = 255; // Restrict Display Name upto 255 Characters.
                }
            }

            public void Save(
                bool bCommit)
            {
                // The inner editor always saves first, with the same commit flag, whether or not
                // the description step below runs.
                _propertiesDialog.Editor.Save(bCommit);
                // The description step runs only on a committed save that is not already inside
                // this step.
                if (bCommit && !_saving)
                {
                    try
                    {
                        _saving = true;
                        var originalMetaObject = this.GetObjectToRead();

                        // Only objects that the device configuration resolves to a ModuleDataBase
                        // get their description written back; other objects are saved by the inner
                        // editor alone.
                        if (Evsatro.Devices.DeviceData.Configuration.FindDevice(
                            originalMetaObject.ObjectGuid,
                            originalMetaObject.ProjectHandle) is Evsatro.Devices.DeviceData.DevicesBase.ModuleDataBase)
                        {
                            IDeviceObject originalDevice = (IDeviceObject)originalMetaObject.Object;

                            IParameter originalDescriptionParameter = ParameterHelper.GetConnectorParameter(
                                DescriptionParameterId,
                                ParameterHelper.GetMasterToolConnector(originalDevice));

                            if (originalDescriptionParameter != null)
                            {
                                TextBox descriptionTextbox =
                                        _propertiesDialog.Form.Controls.Find(DescriptionTextBoxName, true)[0] as TextBox;
                                // The read-side value and the text box are compared first, so an
                                // unchanged description, for example 'Pump A' left as 'Pump A',
                                // causes no modify copy and no SetObject call.
                                if (originalDescriptionParameter.Value != descriptionTextbox.Text)
                                {
                                    var toModifyMetaObject = this.GetObjectToModify();
                                    IDeviceObject toModifyDevice = (IDeviceObject)toModifyMetaObject.Object;
                                    IParameter toModifyDescriptionParameter = ParameterHelper.GetConnectorParameter(
                                        DescriptionParameterId,
                                        ParameterHelper.GetMasterToolConnector(toModifyDevice));

                                    // The modify copy's parameter is compared again and assigned
                                    // only when it differs; SetObject runs after this check either
                                    // way, once the read-side value has differed.
                                    if (toModifyDescriptionParameter != null &&
                                        toModifyDescriptionParameter.Value != descriptionTextbox.Text)
                                    {
                                        toModifyDescriptionParameter.Value = descriptionTextbox.Text;
                                    }

                                    // The modified object goes back to the object manager with the
                                    // same commit flag, together with the inner editor.
                                    SystemInstances.ObjectMgr.SetObject(
                                        toModifyMetaObject,
                                        bCommit,
                                        _propertiesDialog.Editor);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Cleared in finally so an exception during the write-back does not make
                        // later committed saves skip the description.
                        _saving = false;
                    }
                }
            }

            public void SetObject(
                int nProjectHandle,
                Guid objectGuid)
            {
                this._propertiesDialog.Editor.SetObject(
                    nProjectHandle,
                    objectGuid);
            }
            
            /// <summary>
            /// Walks the control tree depth-first, yielding each control before its children; for a
            /// form holding a panel with one text box the order is form, panel, text box.
            /// </summary>
            private static IEnumerable<Control> GetAllControls(Control control)
            {
                yield return control;
                foreach (var openControl in control.Controls.Cast<Control>())
                {
                    foreach (var subControl in GetAllControls(openControl))
                    {
                        yield return subControl;
                    }
                }
            }

            private void AlterCommonTabComponents()
            {
                // Each Find takes the first match, so these names must exist on the dialog or
                // indexing an empty result throws.
                Panel panel = _propertiesDialog.Form.Controls.Find("panel1", true)[0] as Panel;
                TextBox openWithTextBox =
                    panel.Controls.Find("_openWithTextBox", true)[0] as TextBox;

                TextBox nameTextBox =
                    panel.Controls.Find(NameTextBoxName, true)[0] as TextBox;
                Label namelabel = panel.Controls.Find("_openWithLabel", true)[0] as Label;
                // Layout is suspended while both controls are added and resumed with an immediate
                // layout pass.
                panel.SuspendLayout();
                // The new label and text box sit 16 pixels below the bottom of the open-with text
                // box; the label takes the left and width of the open-with label, the text box
                // takes the open-with text box's left and the name text box's width.
                var labelDescription = new Label
                    {
                        Top = openWithTextBox.Bottom + 16,
                        Left = namelabel.Left,
                        Width = namelabel.Width,
                        Text = Evsatro.Resources.Strings.CustomizedPropertiesCommand_Description
                    };
                panel.Controls.Add(labelDescription);
                // Named with DescriptionTextBoxName so Reload and Save can find it again through
                // Controls.Find.
                var textboxDescription = new TextBox
                    {
                        Name = DescriptionTextBoxName,
                        Top = openWithTextBox.Bottom + 16,
                        Left = openWithTextBox.Left,
                        Width = nameTextBox.Width
                    };
                panel.Controls.Add(textboxDescription);
                panel.ResumeLayout(true);
            }

            private void AlterBuildTabComponents(
                IMetaObjectStub imosApp)
            {
                // A build property view is created here only to learn the type of its control;
                // that instance is not placed in the dialog.
                var buildPropertyEditorView =
                    SystemInstances.Engine.Frame.ViewFactoryManager.GetEditorViewFactory(
                        CodeBase.Guids.ObjectGuids.BuildPropertiesControlFactoryGuid)
                    as IPropertiesEditorViewFactory;
                IPropertiesEditorView buildPropertyEditorView2 = buildPropertyEditorView.Create(imosApp);
                if (buildPropertyEditorView2 != null)
                {
                    Type buildPropertyEditorViewControlType = buildPropertyEditorView2.Control.GetType();
                    // The first control in the dialog's tree of that type is taken as the build
                    // tab's control; if none exists, nothing changes.
                    Control buildPropertiesControl = GetAllControls(this._propertiesDialog.Form)
                        .Where(control => buildPropertyEditorViewControlType.IsInstanceOfType(control))
                        .FirstOrDefault();
                    if (buildPropertiesControl != null)
                    {
                        // Children are addressed by index, so this needs the build properties
                        // control to have at least nine children in a fixed order; indexes 2, 3,
                        // 6, 7 and 8 follow the UnlockPropertyDialogBuildTab option.
                        buildPropertiesControl.Controls[2].Enabled = ConfigurationOptions.UnlockPropertyDialogBuildTab.Value;
                        buildPropertiesControl.Controls[3].Enabled = ConfigurationOptions.UnlockPropertyDialogBuildTab.Value;
                        buildPropertiesControl.Controls[6].Enabled = ConfigurationOptions.UnlockPropertyDialogBuildTab.Value;
                        buildPropertiesControl.Controls[7].Enabled = ConfigurationOptions.UnlockPropertyDialogBuildTab.Value;
                        buildPropertiesControl.Controls[8].Enabled = ConfigurationOptions.UnlockPropertyDialogBuildTab.Value;
                        // Index 8 is also hidden, whatever the option's value.
                        buildPropertiesControl.Controls[8].Visible = false;
                    }
                }
            }

            private void AlterTargetMemorySettingsTabComponents(
                IMetaObjectStub imosApp)
            {
                // Same approach as the build tab: a view is created only to learn its control
                // type, then the matching control in the dialog is found.
                var targetMemorySettingsFactory =
                    SystemInstances.Engine.Frame.ViewFactoryManager.GetEditorViewFactory(
                        CodeBase.Guids.ObjectGuids.TargetMemorySettingsFactoryGuid)
                  as IPropertiesEditorViewFactory;

                // A missing factory, view or view control skips this step.
                if (targetMemorySettingsFactory != null)
                {
                    var targetMemorySettingsView = targetMemorySettingsFactory.Create(imosApp);
                    if (targetMemorySettingsView != null && targetMemorySettingsView.Control != null)
                    {
                        Type targetPropertyEditorViewControlType = targetMemorySettingsView.Control.GetType();
                        Control targetPropertiesControl = GetAllControls(this._propertiesDialog.Form)
                            .Where(control => targetPropertyEditorViewControlType.IsInstanceOfType(control))
                            .FirstOrDefault();
                        if (targetPropertiesControl != null)
                        {
                            // The whole target memory control is enabled or disabled at once by
                            // the same option that governs the build tab.
                            targetPropertiesControl.Enabled = ConfigurationOptions.UnlockPropertyDialogBuildTab.Value;
                        }
                    }
                }
            }

            private void AlterNVLTabComponents()
            {
                // Only subscribes CommonCode.ObjectDialogShown to the form's Shown event, so its
                // effect comes when ShowDialog displays the form, after Reload has returned.
                this._propertiesDialog.Form.Shown +=  CommonCode.ObjectDialogShown;
            }
        }
    }
}
