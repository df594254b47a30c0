/*
 * Supplies the crash reporter with extra files. These are the project file, when a path is given,
 * and a temporary file shipped as Versions.txt that lists the startup profile, the OS and .NET
 * versions and one line per resolvable plug-in version. GetExtraFiles appends both entries to the
 * instance list and then yields the whole list. Because the list is never cleared, a second call
 * on the same instance yields the earlier entries again.
 */
namespace MasterTool
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.IO;
	using System.Text;

	using Crash;
	using NetExtensions;
	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.Components;

	/// <summary>
	/// Adds a project file.
	/// </summary>
	public class MasterToolExtraFiles : ICrashExtraFiles
	{
		List<CrashExtraFile> _files = new List<CrashExtraFile>();

		/// <summary>
		/// Gets the extra files to save.
		/// </summary>
		/// <param name="projectPath">The project path this crash belongs to if available.</param>
		public IEnumerable<CrashExtraFile> GetExtraFiles(string projectPath)
		{
			// As an iterator, none of this runs until the caller starts enumerating; the project
			// file comes before Versions.txt.
			this.CreateProjectFile(projectPath);
			this.CreateVersionsFile();

			foreach (CrashExtraFile file in _files)
			{
				yield return file;
			}
		}
		/// <summary>
		/// Creates the version file
		/// </summary>
		[SuppressMessage(
			"Design",
			"CA1031:Do not catch general exception types",
			Justification = "This is the final exception report. Cann't handle other exception.")]
		public void CreateVersionsFile()
		{
			ComponentManager s = ComponentManager.Singleton;
			// Declared outside the try so that finally can close it; an exception before the Add
			// leaves the temp file out of the list.
			StreamWriter writer = null;
			try
			{
				// GetTempFileName creates an empty, uniquely named file, which is reported under
				// the name Versions.txt.
				string versionFile = Path.GetTempFileName();

				writer = File.CreateText(versionFile);

				writer.WriteLine("--------------------------------------------------------------------------------");
				writer.WriteLine(" " + s.ActiveProfileName + " Versions File ");
				writer.WriteLine(" Created at: {0} ", DateTime.Now.ToLongDateString());
				writer.WriteLine("--------------------------------------------------------------------------------");

				writer.WriteLine(TabbedOutput("Startup Profile:", s.ActiveProfileName));
				writer.WriteLine(TabbedOutput("OS Version:", Environment.OSVersion.ToString()));
				writer.WriteLine(TabbedOutput(".NET Version:", Environment.Version.ToString()));

				writer.WriteLine(@"- - - - - - - - - -");

				foreach (Guid guiGuid in s.PlugInCache.GetPlugInsFast())
				{
					try
					{
						PlugInName plugInName = null;
						Version v = null;
						IEnumerable<Version> versions = s.PlugInCache.GetPlugInVersionsFast(guiGuid);
						// With no active profile, the first reported version is used, or new
						// Version() ("0.0") when there is none.
						if (s.ActiveProfile == null)
						{
							v = new Version();
							foreach (Version ver in versions)
							{
								v = ver;
								break;
							}
							plugInName = new PlugInName(guiGuid, v);
						}
						else
						{

							// With an active profile, a plug-in is skipped when it has no
							// versions, no constraint or no version matching its constraint.
							VersionConstraint versionConstraint = s.ActiveProfile.GetVersionConstraint(guiGuid);
							if (versions == null || versionConstraint == null)
							{
								continue;
							}
							v = versionConstraint.FindVersionFast(versions);
							if (v == null)
							{
								continue;
							}

							plugInName = new PlugInName(guiGuid, v);
						}

						var info = s.PlugInCache.GetPlugInInformation(plugInName);
						writer.WriteLine(TabbedOutput(info.Title, v.ToString()));
					}
					catch
					{
						continue;
					}
				}

				// Reached only after the whole file has been written.
				this._files.Add(new CrashExtraFile(@"Versions.txt", versionFile));
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Creates the project file.
		/// </summary>
		/// <param name="projectPath">The project path.</param>
		public void CreateProjectFile(string projectPath)
		{
			if (projectPath.IsNotNullOrEmpty())
			{
				// The entry is named by the file-name part of the path, e.g. "dir/a.project"
				// becomes "a.project".
				this._files.Add(new CrashExtraFile(Path.GetFileName(projectPath), projectPath));
			}
		}

		/// <summary>
		/// Pads the label with dots up to 40 characters before the value: "OS Version:" (11
		/// characters) plus a space is 12, so 28 dots follow, then a space and the value. A label
		/// of 40 or more characters gets no dots.
		/// </summary>
		private static string TabbedOutput(string st1, string st2)
		{
			const int MaxWidth = 40;

			StringBuilder returnString = new StringBuilder();

			returnString.Append(st1);
			returnString.Append(' ');

			while (returnString.Length < MaxWidth)
			{
				returnString.Append('.');
			}

			returnString.Append(' ');
			returnString.Append(st2);

			return returnString.ToString();
		}
	}
}
