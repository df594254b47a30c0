using System.Xml.Linq;
using _3S.ElreVia.Core;

namespace TargetWizard.Services
{
    /// <summary>
    /// Creates the primary project at the path and builds it from the wizard XML.
    /// </summary>
    public interface ICreateProject
    {
        IProject Execute(string projectFilePath, XDocument wizardXmlDoc);
    }
}
