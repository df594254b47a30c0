using System.Xml.Linq;

namespace TargetWizard.Services
{
    /// <summary>
    /// Shows the wizard; gives its XML, or null when it is cancelled.
    /// </summary>
    public interface IOpenWizardDialog
    {
        XDocument Execute();
    }
}
