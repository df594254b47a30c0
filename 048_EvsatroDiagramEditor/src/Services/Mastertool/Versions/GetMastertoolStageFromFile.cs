/*
 * Finds the stage text for a version. Legacy versions are converted directly, while newer ones are
 * looked up in the versions file text. The file is searched for each "v" plus the exact four-part
 * version with an optional "-suffix". The suffix with the highest stage priority from the
 * converter decides the formatted result.
 */
using _3S.ElreVia.Core.Components;
using CommunityToolkit.Diagnostics;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Evsatro.DiagramEditor.Services.Mastertool.Versions
{
    [TypeGuid("{58597979-7FDB-4172-B1DD-BBA088CBD9DF}")]
    public class GetMastertoolStageFromFile : IGetMastertoolStageFromFile
    {
        private readonly ILoadVersionsFile loadVersionsFile;
        private readonly IVersionConverter versionConverter;

        public GetMastertoolStageFromFile(ILoadVersionsFile loadVersionsFile, IVersionConverter versionConverter)
        {
            Guard.IsNotNull(loadVersionsFile, nameof(loadVersionsFile));
            Guard.IsNotNull(versionConverter, nameof(versionConverter));

            this.loadVersionsFile = loadVersionsFile;
            this.versionConverter = versionConverter;
        }

        /// <summary>
        /// The parameterless constructor takes both services from AP.Deps.
        /// </summary>
        public GetMastertoolStageFromFile() : this(AP.Deps.LoadVersionsFile, AP.Deps.VersionConverter) { }

        public string Execute(Version version)
        {
            if (this.versionConverter.IsLegacyVersion(version))
            {
                return this.versionConverter.GetLegacyVersionStage(version);
            }

            string versionsFile = this.loadVersionsFile.Execute();
            string verisonTotal = version.ToString();
            string escapedVersion = "v" + Regex.Escape(verisonTotal) + @"(?!\.?\d)(?:-(\w*\.*\d*))?";

            MatchCollection matches = Regex.Matches(versionsFile, escapedVersion, RegexOptions.Multiline);

            if (matches.Count == 0)
            {
                return verisonTotal + " Unknown";
            }

            string stage = matches
                .Cast<Match>()
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : string.Empty)
                .OrderByDescending(suffix => versionConverter.GetStagePriority(suffix))
                .FirstOrDefault();

            return this.versionConverter.FormatVersionStage(version, stage);
        }
    }
}
