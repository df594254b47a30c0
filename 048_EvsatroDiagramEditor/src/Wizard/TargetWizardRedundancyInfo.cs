/*
 * Works out the target's redundancy mode for the wizard, and a matching IsRedundant flag, once at
 * construction. The target model takes priority over the wizard XML. NotRedundant is used when
 * neither gives a value.
 */
using CommunityToolkit.Diagnostics;
using CodeBase.Enuns;
using NextoSet;
using System.Linq;
using TargetWizard;
using Utility.Xml;

namespace Evsatro.DiagramEditor.Wizard;

internal class TargetWizardRedundancyInfo : ITargetWizardRedundancyInfo
{
	public bool IsRedundant { get; private set; }

	public RedundancyInfoEnum RedundancyInfo { get; private set; }

	public TargetWizardRedundancyInfo(ITargetWizardModelProvider? targetModelProvider = null, ITargetWizardXmlProvider? xmlProvider = null)
	{
        // The model gives null only when the model or its provider is missing, so the XML is read
        // only in that case.
        RedundancyInfoEnum redundancyInfoEnum = GetRedundancyInfoFromModel(targetModelProvider) ?? GetRedundancyInfoFromXml(xmlProvider) ?? RedundancyInfoEnum.NotRedundant;
		RedundancyInfo = redundancyInfoEnum;
		switch (redundancyInfoEnum)
		{
			case RedundancyInfoEnum.NotRedundant:
				IsRedundant = false;
				break;
			case RedundancyInfoEnum.CpuRedundant:
			case RedundancyInfoEnum.ClusterRedundant:
				IsRedundant = true;
				break;
			// Any other enum value, including one parsed from the XML, is reported as Unknown and
			// not redundant.
			default:
				IsRedundant = false;
				RedundancyInfo = RedundancyInfoEnum.Unknown;
				break;
		}
	}

	private static RedundancyInfoEnum? GetRedundancyInfoFromXml(ITargetWizardXmlProvider? xmlProvider)
	{
		// A missing provider or XML gives null; the NotRedundant argument is the fallback handed
		// to the XML reader.
		return xmlProvider?.WizardXml?.GetAttributeEnumByXPath("Nexto/Redundancy/@Type", RedundancyInfoEnum.NotRedundant);
	}

	private static RedundancyInfoEnum? GetRedundancyInfoFromModel(ITargetWizardModelProvider? targetModelProvider)
	{
		if (targetModelProvider?.TargetModel == null)
		{
			return null;
		}
		var options = targetModelProvider.TargetModel.Options;
		// SupportRedundancy is tested first, so a model listing both features counts as
		// CpuRedundant; TargetWizardXmlUpdaterForRedundancy checks ClusterRedundancy first
		// instead.
		if (options.Contains(TargetCpuFeatures.SupportRedundancy))
		{
			return RedundancyInfoEnum.CpuRedundant;
		}
		if (options.Contains(TargetCpuFeatures.ClusterRedundancy))
		{
			return RedundancyInfoEnum.ClusterRedundant;
		}
		return RedundancyInfoEnum.NotRedundant;
	}
}
