/*
 * Adjusts the host's workspace settings dialog from outside, by reaching into private fields and
 * controls through reflection. Once the UI is ready, every modal view whose type GUID equals the
 * workspace editor GUID gets a new Monitor attached to its form's Load event. On load, the Monitor
 * subscribes to the dialog's private category list. Each selection change then inspects the page
 * being shown, recognised by its full type name. On the compile page it disables the version combo
 * and hides the breakpoint logging box. On the encryption page it forces the password option and
 * keeps the dongle option disabled. On the source download page it asks for confirmation when
 * leaving the implicit option.
 */
using System;
using _3S.ElreVia.BreakpointManager;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.FileCommands;
using System.Windows.Forms;
using Evsatro.Utilities;
using System.Reflection;
using CodeBase;
using _3S.ElreVia.OnlineCommands;
using CodeBase.Customization;
using _3S.ElreVia.LanguageModelManager;

namespace Evsatro.DiagramEditor.Plugin.Reflections.WorkspaceEditor
{
	[TypeGuid( "{0b0a01a9-d428-4f98-8504-4b7bb7dbe324}" )]
	[SystemInterface( "Evsatro.DiagramEditor.Plugin.Reflections.WorkspaceEditor.Reflection" )]
	public class Reflection : ISystemInstanceRequiresInitialization
	{
		#region ISystemInstanceRequiresInitialization Members
		public void OnAllSystemInstancesAvailable()
		{
            // The modal-view hook is only attached once UIReady fires. The frame must implement
            // IFrame3, because otherwise the as-cast yields null and the subscription throws.
            Engine.UIReady +=
                delegate
                {
                    (Engine.Frame as IFrame3).ModalViewOpening += delegate (object s, ModalViewCancelEventArgs e)
                    {
                        // Views without a TypeGuid attribute give null here and are skipped.
                        if (TypeGuidAttribute.FromObject(e.View) != null && TypeGuidAttribute.FromObject(e.View).Guid == CodeBase.Guids.EditorGuids.WorkspaceEditorGuid)
                        {
                            // A fresh Monitor for each opening keeps the source-download state
                            // tied to that one dialog.
                            e.View.Form.Load += new EventHandler(new Monitor().OnSettingsDialogLoad);
                        }
                    };
                };

		}
		#endregion  

		/// <summary>
		/// Holds the state shared between the selection handler and the source-download
		/// CheckedChanged handler for a single dialog instance.
		/// </summary>
		private class Monitor
		{
            private RadioButton _implicitlyAtDownloadRB = null;
            /// <summary>
            /// True while the implicit download option counts as the current choice. The first move
            /// away from it triggers the question.
            /// </summary>
            private bool _oldIsDefaultTimeDownload = true;

			public void OnSettingsDialogLoad(object sender, EventArgs e)
			{
				// Both the field and the event are found by name. If either is absent, the null
				// result makes the following calls throw.
				object categoryList = sender.GetType().GetField("_categoryList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sender);
				MethodInfo eventHandlerMethod = this.GetType().GetMethod("CategoryList_SelectionChanged", BindingFlags.NonPublic | BindingFlags.Instance);

				EventInfo eventComponentMessage = categoryList.GetType().GetEvent("SelectionChanged");
                // CreateDelegate binds the private handler to this instance using the event's own
                // handler type, so the handler's parameters must match that type.
                Delegate handler = Delegate.CreateDelegate(eventComponentMessage.EventHandlerType, this, eventHandlerMethod);
				eventComponentMessage.AddEventHandler(categoryList, handler);
			}

            private void CategoryList_SelectionChanged(object  sender, EventArgs e)
            {

                Control list = (Control)(sender);
                if (list.Parent is Form)
                {
                    // The first child of the dialog's private _panel is taken to be the options
                    // page currently shown.
                    Control panel = ((Panel)(list.Parent.GetType().GetField("_panel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list.Parent))).Controls[0];
                    // The compile page is only altered when the configuration forbids changing the
                    // compile version. If the setting allows it, the code falls through to the
                    // other page checks, which do not match this type.
                    if (panel.GetType().ToString().Equals("_3S.CoDeSys.LanguageModelManager.CompileProperties") && 
                        !ConfigurationOptions.AllowChangeCompileVersion.Value)
                    {
                        // Every private field is scanned, and controls are matched by their Name
                        // property, not by the field name.
                        FieldInfo[] fi = panel.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                        foreach (FieldInfo f in fi)
                        {
                            if (f.FieldType == typeof(ComboBox))
                            {
                                ComboBox c = f.GetValue(panel) as ComboBox;
                                if (c != null && c.Name.Equals("_cbVersions"))
                                {
                                    c.Enabled = false;
                                }
                            }

                            if (f.FieldType == typeof(CheckBox))
                            {
                                CheckBox cb = f.GetValue(panel) as CheckBox;
                                if (cb != null && cb.Name.Equals("_cbEnableBreakpointLogging"))
                                {
                                    cb.Enabled = false;
                                    cb.Visible = false;
                                }
                            }

                        }

                        return;
                    }

                    if (panel.GetType().ToString().Equals("_3S.CoDeSys.FileCommands.EncryptionOptionControl"))
                    {
                        FieldInfo[] options = panel.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                        foreach (FieldInfo option in options)
                        {
                            if (option.FieldType == typeof(RadioButton))
                            {
                                RadioButton radioButton = option.GetValue(panel) as RadioButton;
                                if (radioButton != null)
                                {
                                    // The password option is re-checked each time the encryption
                                    // page is selected.
                                    if (radioButton.Name.Equals("_passwordRadioButton"))
                                    {
                                        //set the options for dongle and password  
                                        radioButton.Checked = true;
                                    }

                                    if (radioButton.Name.Equals("_dongleRadioButton"))
                                    {
                                        radioButton.Enabled = false;

                                        // Removing before adding keeps repeated visits to the page
                                        // from stacking duplicate handlers. The same applies to
                                        // CheckedChanged below.
                                        radioButton.EnabledChanged -= DongleRadioButton_EnabledChanged;
                                        radioButton.EnabledChanged += DongleRadioButton_EnabledChanged;
                                    }
                                }
                            }
                        }


                        return;
                    }

                    //Ask for confirmation when the source download time is changed
                    if (panel.GetType().ToString().Equals("_3S.CoDeSys.OnlineCommands.SourceDownloadOptionControl"))
                    {
                        FieldInfo[] radioButtonSourceDownload = panel.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);

                        foreach (FieldInfo fI in radioButtonSourceDownload)
                        {
                            if (fI.FieldType == typeof(RadioButton))
                            {
                                RadioButton rB = fI.GetValue(panel) as RadioButton;
                                // Every RadioButton on this page gets the handler, but only the
                                // implicit one is remembered, together with its checked state at
                                // the moment the page is shown.
                                if (rB.Name.Equals("_implicitlyAtDownloadRB"))
                                {
                                    this._implicitlyAtDownloadRB = rB;
                                    _oldIsDefaultTimeDownload = rB.Checked;
                                }
                                rB.CheckedChanged -= SourceDownloadTime_CheckedChanged;
                                rB.CheckedChanged += SourceDownloadTime_CheckedChanged;
                            }
                        }
                    }
                }
            }

			/// <summary>
			/// Runs for each radio button whose Checked value changes. Any change on the implicit
			/// button sets the flag back to true. A change on another button asks once while the
			/// flag is true, then clears the flag.
			/// </summary>
			private void SourceDownloadTime_CheckedChanged(object sender, EventArgs e)
			{
                if (((RadioButton)sender).Name.Equals("_implicitlyAtDownloadRB"))
                {
                    _oldIsDefaultTimeDownload = true;
                    return;
                }

                if (_oldIsDefaultTimeDownload)
                {
                    _oldIsDefaultTimeDownload = false;
                    if (VeltebexMessageBox.ShowQuestion(Oem.GetString("CustomizedProjectSettings_ChangeTimeDownloadSourceCode"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        // Re-checking the implicit option fires its own CheckedChanged, which sets
                        // the flag back to true for the next attempt.
                        _implicitlyAtDownloadRB.Checked = true;
                    }
                }
			}

			private void DongleRadioButton_EnabledChanged(object sender, EventArgs e)
			{
				RadioButton rb = (RadioButton)sender;
				// Setting Enabled to false raises EnabledChanged again, and this check stops that
				// second call from doing anything.
				if (rb.Enabled == true)
					rb.Enabled = false;
			}                     
        }
	}
}
