/*
 * Check box bound to the PromptBox it sits on, copying its checked state into that form's
 * DontShowAgainCheckBoxCurrentConsumption flag. A parent change sets Target to the top-level form
 * and moves the Load subscription to it. When the flag is set at Load, the form turns invisible
 * and closes. Reset stores 0 as DontShowAgain under a current-user registry key built from the
 * form's type and caption.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;
using Evsatro.Forms.Properties;

namespace Evsatro.Forms.Controls
{
    public class DontShowAgainCheckBoxCurrentConsumption : CheckBox
    {
        private Form _target;

        public DontShowAgainCheckBoxCurrentConsumption()
        {
        }

        public DontShowAgainCheckBoxCurrentConsumption(IContainer parent)
            : this()
        {
            // Joining the container makes the container dispose this box with its other
            // components.
            parent.Add(this);
        }

        [Browsable(false)]
        public Form Target
        {
            get
            {
                return _target;
            }

            set
            {
                // Removing the handler from the previous form first leaves only one form's Load
                // event wired to this box.
                if (_target != null)
                {
                    _target.Load -= Target_Load;
                }

                _target = value;
                if (_target != null)
                {
                    _target.Load += Target_Load;
                }
            }
        }

        public static void Reset(Form target)
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(GetRegKeyNameForForm(target)))
            {
                rk.SetValue("DontShowAgain", 0);
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Null until the box is placed on a form; then Target and the Load subscription are
            // cleared.
            Target = TopLevelControl as Form;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);

            // A null _target passes the cast and the flag update is skipped.
            PromptBox form = (PromptBox)_target;
            if (form != null)
            {
                form.DontShowAgainCheckBoxCurrentConsumption = Checked;
            }
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        private static string GetRegKeyNameForForm(Form f)
        {
            // Type name and caption are both key parts: two PromptBox windows with different
            // captions keep separate DontShowAgain values.
            return string.Format(
                CultureInfo.InvariantCulture,
                @"SOFTWARE\{0}\{1}\{2}\{3}\{4}",
                Application.CompanyName, 
                Application.ProductName, 
                "DontShowAgainSettings",
                f.GetType().ToString(),
                f.Text);
        }

        private void Target_Load(object sender, EventArgs e)
        {
            PromptBox form = (PromptBox)_target;
            if (form != null)
            {
                if (form.DontShowAgainCheckBoxCurrentConsumption) 
                {
                    // Hidden before closing, so the prompt does not briefly appear on screen.
                    Target.Opacity = 0;
                    Target.Close();
                }
            }
        }
    }
}
