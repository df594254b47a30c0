/*
 * Check box that attaches to the form it sits on and copies its checked state into that form's
 * DontShowAgainCheckBox flag. When its parent changes, Target becomes the top-level form, and the
 * Load subscription moves from the old form to the new one. On Load, a set flag makes the form
 * invisible and closes it. Reset writes 0 to DontShowAgain under a per-form key in the current
 * user's registry hive.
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
    public class DontShowAgainCheckBox : CheckBox
    {
        private Form _target;

        public DontShowAgainCheckBox()
        {
        }

        public DontShowAgainCheckBox(IContainer parent)
            : this()
        {
            // Adding itself to the container ties its disposal to that container.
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
                // Unhooking the old form first stops a re-parented box from reacting to Load on
                // two forms.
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
            // TopLevelControl is null until the box sits on a form, which clears Target and drops
            // the subscription.
            Target = TopLevelControl as Form;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);

            // A null _target casts to null and is skipped.
            MessageForm form = (MessageForm)_target;
            if (form != null)
            {
                form.DontShowAgainCheckBox = Checked;
            }
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        private static string GetRegKeyNameForForm(Form f)
        {
            // Key shape: SOFTWARE\CompanyName\ProductName\DontShowAgainSettings\full type
            // name\form caption, so forms of one type with different captions get separate keys.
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
            MessageForm form = (MessageForm)_target;
            if (form != null)
            {
                if (form.DontShowAgainCheckBox) 
                {
                    // Opacity 0 comes before Close, so the form does not flash on screen while it
                    // closes during its own Load.
                    Target.Opacity = 0;
                    Target.Close();
                }
            }
        }
    }
}
