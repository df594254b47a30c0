using System;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;

namespace TargetWizard
{
    /// <summary>
    /// Holds the wizard XML of the run in progress (set up by AddTarget, cleared after it) and
    /// tells the plug-ins when the project is built.
    /// </summary>
    [TypeGuid("{C1E9F3A0-5D2B-4C7E-9A41-2B6D8E0F7A13}")]
    internal class TargetWizardXmlMonitor : ITargetWizardXmlMonitorSetting
    {
        public event EventHandler WizardProjectCompleted;

        public ITargetWizardXmlProvider WizardXmlProvider { get; private set; }

        public void Setup(XElement wizardXml)
        {
            WizardXmlProvider = new TargetWizardXmlProvider { WizardXml = wizardXml };
        }

        public void Clear()
        {
            WizardXmlProvider = null;
        }

        public void SendWizardProjectCompleted(int projectHandle)
        {
            WizardProjectCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
