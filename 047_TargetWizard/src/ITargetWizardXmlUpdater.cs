using System.Xml.Linq;
using TargetWizard.TargetModels;

namespace TargetWizard
{
    /// <summary>
    /// Adds a plug-in's part to the wizard XML after every page has written its own.
    /// </summary>
    public interface ITargetWizardXmlUpdater
    {
        void UpdateXML(ITargetModel targetModel, XElement wizardXml);
    }
}
