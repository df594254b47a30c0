/*
 * Provides the wizard's profile name from the wizard XML, with a default taken from the available
 * profiles. The lookup is deferred with Lazy, so the finder, the profile provider and the XML are
 * read only on the first ProfileName access. After that the result is reused.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core.Device;
using CdsObjectsHelper.Objects;
using CodeBase.Enuns;
using CommunityToolkit.Diagnostics;
using Evsatro.DiagramEditor.Wizard.Services.Profile;

namespace Evsatro.DiagramEditor.Wizard.TargetProfile;

internal class TargetProfileFromXml : ITargetProfileFromXml
{
	private readonly Lazy<string> lazyProfileName;

	public string ProfileName => lazyProfileName.Value;

	public TargetProfileFromXml(IFinder finder, INextoProfilesProvider nextoProfilesProvider, IUpdateTargetProfile updateTargetProfile, ITargetWizardRedundancyInfo redundancyInfo, TargetWizard.ITargetWizardXmlProvider xmlProvider)
	{
		Guard.IsNotNull(finder, "finder");
		Guard.IsNotNull(nextoProfilesProvider, "nextoProfilesProvider");
		Guard.IsNotNull(updateTargetProfile, "updateTargetProfile");
		Guard.IsNotNull(redundancyInfo, "redundancyInfo");
		Guard.IsNotNull(xmlProvider, "xmlProvider");

		lazyProfileName = new Lazy<string>(() =>
		{
			IDeviceIdentification plcDeviceIdentification = finder.PlcDeviceIdentification;
			// Only cluster redundancy is passed on as true; CPU redundancy counts the same as no
			// redundancy here.
			bool isClusterRedundant = redundancyInfo.RedundancyInfo == RedundancyInfoEnum.ClusterRedundant;
			var deviceToIdentification = nextoProfilesProvider.GetAvailableProfiles(plcDeviceIdentification, isClusterRedundant);
			// The localized name of the first available profile is the default; when there are no
			// profiles, the default is null.
			string defaultLocalizedValue = deviceToIdentification.FirstOrDefault()?.LocalizedName;
			// The default is passed to the XML reader for use when the Kind attribute is absent.
			return xmlProvider.GetStringAttribute("Nexto/Profile/@Kind", defaultLocalizedValue);
		});
	}
}
