/*
 * Decides whether the OEM Profinet interval rules apply. They apply only when the project
 * information provider reports the finder's reference stub as a high-performance PLC.
 */
using _3S.ElreVia.Core.Components;
using ChannelAddressAllocator;
using CommunityToolkit.Diagnostics;
using CdsObjectsHelper.Objects;
using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Verifications.Profinet
{
	[TypeGuid("{9FB1C2B9-8E1F-4B09-9B6E-6D40B6BA15AF}")]
	internal sealed class ShouldVerifyProfinetIntervalNexto : ISupportsOemProfinetIntervalRules
	{
		private readonly IProjectInformationProvider projectInformation;

		/// <summary>
		/// The parameterless constructor takes its provider from Deps.ProjectInformationProvider.
		/// </summary>
		public ShouldVerifyProfinetIntervalNexto()
			: this(Deps.ProjectInformationProvider)
		{
		}

		public ShouldVerifyProfinetIntervalNexto(IProjectInformationProvider projectInformation)
		{
			Guard.IsNotNull<IProjectInformationProvider>(projectInformation, "projectInformation");
			this.projectInformation = projectInformation;
		}

		public bool Execute(IFinder finder)
		{
			return projectInformation.IsHighPerformancePlc(finder.ReferenceStub);
		}
	}
}
