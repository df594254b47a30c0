/*
 * Registers default OEM settings by loading four YAML resource files through one resource file
 * loader, in a fixed order: common features, company-specific, product-code-specific, then wizard
 * features.
 */
using System.Linq;

using _3S.ElreVia.Core.Components;

using CodeBase;

using OEMSettings;

namespace Evsatro.DiagramEditor.OemSettings;

[TypeGuid("{2f959c63-61d7-440a-b1e5-76a4d3fc7338}")]
internal class OEMSettingsLoader : IOEMSettingsLoader
{
    public void Load(IOEMSettingsBuilder builder)
    {
        var productCodeCompany = ProductDef.ProductCode;
        // Only the first space-separated word of the company name picks the file, so "Alpha Beta"
        // gives OEM_CommonFeatures_Alpha.yaml. Split always yields at least one element, so First
        // does not throw.
        var companyName = ProductDef.CompanyName
            .Split(' ')
            .First();

        var fileLoader = builder.CreateFileLoader(FileLoaderType.Resource);
        LoadDefaultSettings(builder, fileLoader, "./OemSettings/OEM_CommonFeatures.yaml");
        LoadDefaultSettings(builder, fileLoader, $"./OemSettings/OEM_CommonFeatures_{companyName}.yaml");
        LoadDefaultSettings(builder, fileLoader, $"./OemSettings/OEM_CommonFeatures_{productCodeCompany}.yaml");
        LoadDefaultSettings(builder, fileLoader, "./OemSettings/OEM_WizardFeatures.yaml");
    }

    private static void LoadDefaultSettings(IOEMSettingsBuilder builder, IFileLoader fileLoader, string filePath)
    {
        var settings = fileLoader.LoadSettingsFromFile(filePath);
        builder.AddDefaultSettings(settings);
    }
}
