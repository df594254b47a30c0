/*
 * Returns the Version held in Key.SoftwareInformation.CurrentVersion on each call.
 */
using System;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Services.Mastertool.Versions
{
    [TypeGuid("{33507BAA-DD79-47CC-8BB2-6829FFDA3436}")]
    class GetMastertoolVersion : IGetMastertoolVersion
	{
		public Version Execute() => Key.SoftwareInformation.CurrentVersion.Version;
	}
}
