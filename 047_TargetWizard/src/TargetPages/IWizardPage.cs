using System.Windows.Controls;
using System.Xml.Linq;

namespace TargetWizard.TargetPages
{
    /// <summary>
    /// A page of the wizard: its view, its information view, and its part of the wizard XML.
    /// </summary>
    public interface IWizardPage
    {
        string Id { get; }

        string Name { get; }

        Control Control { get; }

        Control Information { get; }

        void UpdateXML(XElement wizardXml);
    }
}
