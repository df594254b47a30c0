/*
 * Writes the target's redundancy mode into the wizard XML as a Type attribute under
 * Nexto/Redundancy. The mode is derived from the CPU feature flags in the target model's options.
 */
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Components;
using NextoSet;
using System.Linq;
using System.Xml.Linq;
using TargetWizard;
using TargetWizard.TargetModels;
using Utility.Xml;

namespace Evsatro.DiagramEditor.Wizard.Xml;

[TypeGuid("{7E825624-9556-4252-8759-335607379796}")]
public class TargetWizardXmlUpdaterForRedundancy : ITargetWizardXmlUpdater
{
	public void UpdateXML(ITargetModel targetModel, XElement wizardXml)
	{
		Guard.IsNotNull(targetModel, "targetModel");
		Guard.IsNotNull(wizardXml, "wizardXml");

		// All TargetCpuFeatures options are OR-ed into one flag set starting from zero, so an
		// options list with none of them gives no flags and NotRedundant.
		TargetCpuFeatures targetCpuFeatures = (TargetCpuFeatures)(from f in targetModel.Options.OfType<TargetCpuFeatures>()
			select f).Aggregate((TargetCpuFeatures)0, (TargetCpuFeatures acc, TargetCpuFeatures f) => acc | f);

		string redundancyType = "NotRedundant";
		// ClusterRedundancy is checked first, so a target with both flags is written as
		// ClusterRedundant.
		if (targetCpuFeatures.HasFlag(TargetCpuFeatures.ClusterRedundancy))
		{
			redundancyType = "ClusterRedundant";
		}
		else if(targetCpuFeatures.HasFlag(TargetCpuFeatures.SupportRedundancy))
		{
			redundancyType = "CpuRedundant";
		}
		wizardXml.CreateNewElementsByXPath("Nexto/Redundancy", null, ("Type", redundancyType));
	}
}
