/*
 * Works out which software version and name last saved a project. The version comes from the
 * project profile when it holds a dotted number. Otherwise it comes from the active application's
 * target device identification, and failing that from the highest parseable version in the
 * project's occurrence registry. The name is the profile's leading non-digit text, trimmed.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using CodeObject;

namespace Evsatro.DiagramEditor
{
	using CodeBase;

	/// <summary>
	/// This class provides information about specific project file storage format version.
	/// </summary>
	[TypeGuid("{5E47EF23-707F-494D-8F32-19FF96159C86}")]
	public class StorageFormat : IStorageFormat
	{
		///<inheritdoc cref="IStorageFormat.GetSoftwareVersionWhereLastSaved(IProject)" />
		public Version GetSoftwareVersionWhereLastSaved(IProject project)
		{
			CommunityToolkit.Diagnostics.Guard.IsNotNull(project, "project");
			string profile;
			// Only the second out value, the profile string, is used; Regex.Match throws
			// ArgumentNullException if that string is null.
			project.GetProfile(out _, out profile);

			var versionMatch = versionPattern.Match(profile);
			if (versionMatch.Success)
			{
				return AP.Deps.VersionConverter.GetSemanticVersion(versionMatch.Value);
			}
			var version = TryGetVersionByTarget(project);
			if (version != null)
			{
				return version;
			}

			return TryGetVersionByOccurrence(project);
		}

		///<inheritdoc cref="IStorageFormat.GetSoftwareNameWhereLastSaved(IProject)" />
		public string GetSoftwareNameWhereLastSaved(IProject project)
		{
			CommunityToolkit.Diagnostics.Guard.IsNotNull(project, "project");
			string profile;
			project.GetProfile(out _, out profile);

			var softwareNameMatch = softwareNamePattern.Match(profile);
			if (!softwareNameMatch.Success)
			{
				return string.Empty;
			}

			return softwareNameMatch.Value.Trim();
		}

		private static Version TryGetVersionByTarget(IProject project)
		{
			var applicationObject = Finder.GetActiveApplication(project);
			var targetObject = AP.NextoSystem.GetTargetDeviceFrom(applicationObject);

			if (targetObject == null)
			{
				return null;
			}

			var targetIdentification = Devicer.GetDeviceIdentification(targetObject);
			var version = Evsatro.Devices.ProjectUpdate.MasterToolVersions.GetMasterToolVersion(targetIdentification.Version, targetIdentification.Id);
			return version;
		}

		private static Version TryGetVersionByOccurrence(IProject project)
		{
			if (project == null || project.ActiveApplication == Guid.Empty)
			{
				return null;
			}

			var version = AP.Deps.OccurrenceRegistryService.LoadOrCreate(project.Handle)
				.Occurrences.Select(o => o.SoftwareVersion)
				.Select(v =>
				{
					// Occurrence versions that Version.TryParse rejects become null and are
					// filtered out, and then the highest remaining version wins; if none remain,
					// FirstOrDefault returns null.
					if (!Version.TryParse(v, out var result))
					{
						return null;
					}
					return result;
				})
				.Where(ver => ver != null)
				.OrderByDescending(ver => ver)
				.FirstOrDefault();

			return version;
		}

		/// <summary>
		/// The dot here matches any character and .* takes the rest of the profile, so for a
		/// profile "Tool 3.5 SP1" the match is "3.5 SP1".
		/// </summary>
		readonly Regex versionPattern = new Regex("[0-9]+.[0-9]+.*");
		/// <summary>
		/// Matches the leading run of non-digit characters, which may be empty; for "Tool 3.5" it
		/// yields "Tool " before Trim.
		/// </summary>
		readonly Regex softwareNamePattern = new Regex(@"^[^\d]*");
	}
}
