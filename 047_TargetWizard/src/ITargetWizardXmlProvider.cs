using System.Xml.Linq;

namespace TargetWizard
{
    /// <summary>
    /// The wizard XML of the run, for the handlers and actions of its scope.
    /// </summary>
    public interface ITargetWizardXmlProvider
    {
        XElement WizardXml { get; set; }

        bool TryGetEnumAttribute<TEnum>(string xPath, out TEnum value) where TEnum : struct;

        string GetStringAttribute(string xPath, string defaultValue);
    }
}
