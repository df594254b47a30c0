using System.Xml.Linq;

namespace TargetWizard
{
    /// <summary>
    /// A configurable monitored parameter from the targetWizard xml
    /// </summary>
    public interface ITargetWizardXmlMonitorSetting : ITargetWizardMonitor
    {
        /// <summary>
        /// Reads the setting from the wizard XML; Clear resets it.
        /// </summary>
        void Setup(XElement wizardXml);

        void Clear();
    }
}
