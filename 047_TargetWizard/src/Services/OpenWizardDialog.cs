/*
 * Shows the target wizard window modally in front of the host frame. It returns the wizard
 * configuration XML the user built, or null when the dialog was not confirmed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Interop;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetPages;

namespace TargetWizard.Services
{
    [TypeGuid("{465553A6-4263-4458-B694-CE21DF4990D8}")]
    internal class OpenWizardDialog
        : IOpenWizardDialog
    {
        private readonly IDependencies deps;

        public OpenWizardDialog()
            : this(AP.Deps)
        {
        }

        public OpenWizardDialog(IDependencies deps)
        {
            Guard.IsNotNull(deps, nameof(deps));

            this.deps = deps;
        }

        public XDocument Execute()
        {
            var view = new WizardWindowView();
            // Setting Owner to the frame's native handle ties this WPF window to the host window,
            // so the modal dialog stays in front of it.
            var helper = new WindowInteropHelper(view)
            {
                Owner = deps.FrameForm.Handle
            };

            var dialogResult = view.ShowDialog();
            // ShowDialog returns bool?, so both false and null count as a cancel.
            if (dialogResult != true)
            {
                return null;
            }

            // The cast expects the view's DataContext to be a WizardViewModel; any other object
            // throws InvalidCastException.
            var viewModel = (WizardViewModel)view.DataContext;

            return viewModel.WizardConfiguration;
        }
    }
}
