using System.Xml.Linq;
using CodeObject;

namespace TargetWizard.Services
{
    /// <summary>
    /// Adds the wizard XML's target and everything the handlers build under it to a project.
    /// </summary>
    public interface IAddTarget
    {
        ObjectRef Execute(int projectHandle, XDocument wizardXmlDoc);
    }
}
