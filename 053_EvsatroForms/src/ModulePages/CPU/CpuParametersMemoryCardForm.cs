/*
 * Edits a CPU project's memory card copy settings: two Disabled/Enabled drop-downs, two numeric
 * passwords of up to six digits, and the path to a .crc file. The static ShowDialog loads the
 * project's SdcConfiguration into the form's properties, shows the form modally, and writes the
 * values back on OK. If an enable flag or a non-empty password changed, it first increments a
 * change counter host parameter on the module reached through connector 40065 and saves that
 * module; a caught permission or cancel exception there returns before anything is written. The
 * password boxes take only digits and editing keys, and they warn on leave unless the text is
 * empty or exactly six characters long. Find picks a .crc file, writes it into the primary
 * project's configuration and closes the form with OK.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.UserManagement;
using CodeBase;
using CodeBase.Extensions;
using Evsatro.Devices;
using Evsatro.Resources;
using Evsatro.Utilities;
using static Evsatro.Forms.AP;
using Strings = Evsatro.Resources.Strings;

namespace Evsatro.Forms.ModulePages.CPU
{
    /// <summary>
    /// CpuParametersMemoryCardForm represents a dialog to edit MMC parameters for a CPU.
    /// </summary>
    public partial class CpuParametersMemoryCardForm : Form, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Upper bound for the password setters and the exact length the Leave handlers expect for
        /// a non-empty password.
        /// </summary>
        private const int MaxPasswordLength = 6;

        /// <summary>
        /// Connector id that ShowDialog looks up, in the parent role, to reach the module that
        /// holds the change counter.
        /// </summary>
        private const int HostConnectorId = 40065;

        /// <summary>
        /// Host parameter id of the change counter that ShowDialog increments when enable or
        /// password settings change.
        /// </summary>
        private const long HostParameterChangeCountIecId = 2231369738L;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        private const string NameApplicationCRC = "Application.crc";

        /// <summary>
        /// Starts empty and is replaced by ShowDialog from the configuration or by a file chosen
        /// with Find.
        /// </summary>
        private string pathToApplication = string.Empty;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public CpuParametersMemoryCardForm()
        {
            InitializeComponent();
            // Must run after InitializeComponent has created the combo boxes. It puts Disabled at
            // index 0 and Enabled at index 1 in both boxes, so the integer properties map 0 to
            // disabled and 1 to enabled.
            InitializeComboBoxes();
            this.Icon = ProductOEMCustomization.FormIcon;
        }

        /// <summary>
        /// Gets or sets if it is enable to transfer from Flash to SD.
        /// </summary>
        public int EnableTransferToSD
        {
            get
            {
                // Returns -1 while nothing is selected.
                return comboBoxAllowCopyFromFlash.SelectedIndex;
            }

            set
            {
                // Values out of range are ignored and the previous selection stays. With two items
                // only 0 and 1 are applied, so 2 or -1 leave the box as it was.
                if (value >= 0 && value < comboBoxAllowCopyFromFlash.Items.Count)
                {
                    comboBoxAllowCopyFromFlash.SelectedIndex = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets if it is enable to transfer from SD to Flash.
        /// </summary>
        public int EnableTransferToFlash
        {
            get
            {
                return comboBoxAllowCopyFromSD.SelectedIndex;
            }

            set
            {
                // The bound is read from the Flash combo. InitializeComboBoxes gives both combos
                // the same two items, so the limit is 2 either way.
                if (value >= 0 && value < comboBoxAllowCopyFromFlash.Items.Count)
                {
                    comboBoxAllowCopyFromSD.SelectedIndex = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the password to transfer from Flash to SD.
        /// </summary>
        public string PasswordTransferToSD
        {
            get
            {
                return TextBoxAllowCopyFromFlashPassword.Text;
            }

            set
            {
                int buffer;
                // The value is applied only if it has at most six characters and parses as an
                // invariant-culture integer. "123456" is applied, but "1234567" and "abc" are not,
                // and an empty string fails TryParse, so it never clears the box.
                if (value.Length <= MaxPasswordLength && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out buffer))
                {
                    TextBoxAllowCopyFromFlashPassword.Text = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the password to transfer from SD to Flash.
        /// </summary>
        public string PasswordTransferToFlash
        {
            get
            {
                return TextBoxAllowCopyFromSDPassword.Text;
            }

            set
            {
                int buffer;
                // Same acceptance rule as PasswordTransferToSD.
                if (value.Length <= MaxPasswordLength && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out buffer))
                {
                    TextBoxAllowCopyFromSDPassword.Text = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the path to the Application.crc.
        /// </summary>
        public string PathToApplication
        {
            get
            {
                return pathToApplication;
            }

            set
            {
                pathToApplication = value;
            }
        }

        /// <summary>
        /// Gets or sets the applications.
        /// </summary>
        public SdcConfiguration.Application[] Applications { get; set; }

        public static void ShowDialog(IWin32Window owner, IDeviceEditorFrame editorFrame)
        {
            using (CpuParametersMemoryCardForm dialog = new CpuParametersMemoryCardForm())
            {
                // The same configuration object supplies the initial values and later receives the
                // edited ones, so the comparison below checks the user's input against what was
                // loaded.
                SdcConfiguration sdcConfig = SdcConfiguration.Instance(editorFrame.Editor.ProjectHandle);

                dialog.EnableTransferToFlash = sdcConfig.ProjectSDtoFlash;
                dialog.EnableTransferToSD = sdcConfig.ProjectFlashtoSD;

                dialog.PasswordTransferToFlash = sdcConfig.PasswordProjectSDtoFlash;
                dialog.PasswordTransferToSD = sdcConfig.PasswordProjectFlashtoSD;

                dialog.PathToApplication = sdcConfig.PathToApplication;
                dialog.Applications = sdcConfig.Applications;

                if (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    // A change counts when either enable index differs or a non-empty password
                    // differs. Clearing a password alone does not trigger this block, but an empty
                    // password is still written below if another setting changed.
                    if (sdcConfig.ProjectSDtoFlash != dialog.EnableTransferToFlash ||
                        sdcConfig.ProjectFlashtoSD != dialog.EnableTransferToSD ||
                        (!string.IsNullOrEmpty(dialog.PasswordTransferToFlash) && sdcConfig.PasswordProjectSDtoFlash != dialog.PasswordTransferToFlash) ||
                        (!string.IsNullOrEmpty(dialog.PasswordTransferToSD) && sdcConfig.PasswordProjectFlashtoSD != dialog.PasswordTransferToSD))
                    {
                        // Expects connector 40065 to exist and to be an IConnector5. It takes the
                        // module iterator's current module and creates an editor helper for it.
                        IIoModuleEditorHelper module = (editorFrame.GetDeviceObject(false).Connectors.GetConnector(HostConnectorId, ConnectorRole.Parent) as IConnector5).CreateModuleIterator().Current.CreateEditorHelper();

                        // Without the counter parameter on the module, the settings are written
                        // below without touching the module.
                        if (module.GetConnector(false).HostParameterSet.Contains(HostParameterChangeCountIecId))
                        {
                            try
                            {
                                // Runs before the counter is read or changed, so an exception
                                // caught below at this point leaves both the module and the
                                // configuration untouched.
                                CompareDiffHelper.LookingForCompareDiffView();

                                IParameter changeCountParam = module.GetConnector(true).HostParameterSet.GetParameter(HostParameterChangeCountIecId);
                                // The parameter value is parsed as an invariant-culture integer.
                                int changeCounter = Convert.ToInt32(changeCountParam.Value, CultureInfo.InvariantCulture);

                                // Add one; on overflow the counter restarts at zero.
                                changeCounter = Math.Max(0, changeCounter + 1);

                                // Written back as an invariant string, so a stored "41" becomes
                                // "42".
                                changeCountParam.Value = Convert.ToString(changeCounter, CultureInfo.InvariantCulture);

                                module.Save(true, editorFrame.Editor);
                            }
                            catch (PermissionNotGrantedException)
                            {
                                // Returns before any sdcConfig assignment or Save. None of the
                                // dialog's values, including the path and applications, are kept.
                                return;
                            }
                            catch (CancelledByUserException)
                            {
                                // Shows an error and then drops all dialog values, just like a
                                // permission denial.
                                MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
                                return;
                            }
                        }

                        sdcConfig.ProjectSDtoFlash = dialog.EnableTransferToFlash;
                        sdcConfig.ProjectFlashtoSD = dialog.EnableTransferToSD;
                        sdcConfig.PasswordProjectSDtoFlash = dialog.PasswordTransferToFlash;
                        sdcConfig.PasswordProjectFlashtoSD = dialog.PasswordTransferToSD;
                    }

                    // Copied on every OK, whether or not the enable and password block ran.
                    sdcConfig.PathToApplication = dialog.PathToApplication;
                    sdcConfig.Applications = dialog.Applications;

                    // Reached only on OK when no exception was caught above.
                    sdcConfig.Save();
                }
            }
        }

        public string GetOnlineHelpKeyword()
        {
            // Returns no keyword; the help topic comes from GetOnlineHelpUrl.
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "The return type must be string to match interface implementation.")]
        public string GetOnlineHelpUrl()
        {
            return "Veltebex.CPs.chm::/CPs/Memory_Card_Config.htm";
        }

        /// <summary>
        /// Initializes the content for comboboxes.
        /// </summary>
        private void InitializeComboBoxes()
        {
            comboBoxAllowCopyFromFlash.Items.Add(Strings.CpuParametersAdvancedForm_Disabled);
            comboBoxAllowCopyFromFlash.Items.Add(Strings.CpuParametersAdvancedForm_Enabled);
            comboBoxAllowCopyFromSD.Items.Add(Strings.CpuParametersAdvancedForm_Disabled);
            comboBoxAllowCopyFromSD.Items.Add(Strings.CpuParametersAdvancedForm_Enabled);
        }

        /// <summary>
        /// Shared by both password boxes and filters by KeyCode. Keys that are not let through get
        /// SuppressKeyPress, so no character is inserted.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            /* Backspace for erase char, escape for esc char,
               delete for delete char, and right and left keys for access the char */

            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Escape || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                // These editing and navigation keys keep their default behaviour.
                return;
            }

            // numeric keys
            if ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9))
            {
                // Digits from the top row and from the numeric keypad are allowed.
                return;
            }

            // for others keys.
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Check password length
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event Args</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        private void TextBoxAllowCopyFromFlashPassword_Leave(object sender, EventArgs e)
        {
            // Only an empty box or exactly six characters pass silently. Text such as "1234" shows
            // a warning and puts focus back in the box.
            if (TextBoxAllowCopyFromFlashPassword.Text.Length != MaxPasswordLength && TextBoxAllowCopyFromFlashPassword.Text.Length != 0)
            {
                // string.Format has no arguments here, so the resource text is shown as it is.
                Deps.Engine.MessageService.Warning(string.Format(CultureInfo.InvariantCulture, Strings.CpuParametersAdvancedForm_Size_Password_Invalid));
                TextBoxAllowCopyFromFlashPassword.Focus();
            }
        }

        /// <summary>
        /// Check password length
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event Args</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        private void TextBoxAllowCopyFromSDPassword_Leave(object sender, EventArgs e)
        {
            // Same length rule as the Flash password box.
            if (TextBoxAllowCopyFromSDPassword.Text.Length != MaxPasswordLength && TextBoxAllowCopyFromSDPassword.Text.Length != 0)
            {
                Deps.Engine.MessageService.Warning(string.Format(CultureInfo.InvariantCulture, Strings.CpuParametersAdvancedForm_Size_Password_Invalid));
                TextBoxAllowCopyFromSDPassword.Focus();
            }
        }

        /// <summary>
        /// On Clicking the Find dialog, a Filter file is populated with the '.crc'. On selecting one file from the list, the name
        /// of the selected file is stored in project as the path of the '.crc'.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event Argument</param>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        private void ButtonFind_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = labelSet.Text;
                dialog.DefaultExt = "crc";
                dialog.Filter = "crc files (*.crc)|*.crc|All files (*.*)|*.*";

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Guards against an OK that returns no file names.
                    if (dialog.FileNames.Length > 0)
                    {
                        // Stored in the field so that PathToApplication returns it and ShowDialog
                        // copies it into the configuration on OK.
                        pathToApplication = dialog.FileName.ToString();
                        IProject project = Deps.Engine.Projects.PrimaryProject;
                        // This uses the primary project's configuration, not the one ShowDialog
                        // loaded through the editor frame, and assigns the path immediately,
                        // before the form closes.
                        SdcConfiguration sdcConfig = SdcConfiguration.Instance(project.Handle);
                        sdcConfig.PathToApplication = pathToApplication;
                        sdcConfig.SetupToAppication(project.ActiveApplication);
                        // After SetupToAppication has run for the active application, the form
                        // takes its Applications from the configuration so that ShowDialog writes
                        // them back.
                        Applications = sdcConfig.Applications;
                        Deps.Engine.MessageService.Information(string.Format(CultureInfo.InvariantCulture, Strings.CpuParametersAdvancedForm_MFC_Generated));
                        // Closes the modal form with OK, so ShowDialog continues with its
                        // write-back, including the enable and password values currently shown.
                        DialogResult = DialogResult.OK;
                    }
                }
            }
        }
    }
}
