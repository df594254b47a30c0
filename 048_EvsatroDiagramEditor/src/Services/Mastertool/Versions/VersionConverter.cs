using _3S.ElreVia.Core.Components;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Evsatro.DiagramEditor.Services.Mastertool.Versions
{
    [TypeGuid("{478C2D6A-FB11-48E6-9544-683701295BE2}")]
    public class VersionConverter : IVersionConverter
    {
        private const string AlphaStage = "Alpha";
        private const string BetaStage = "Beta";
        private const string ReleaseCandidateStage = "RC";
        private const string HotfixStage = "Hotfix";
        private const string HotfixCandidateStage = "HC";
        private static readonly Version NewVersion = new Version("4.0.0.0");

        public string FormatStage(string stage)
        {
            this.GetStageInfo(stage, out _, out string formattedStage);

            return formattedStage;
        }

        public int GetStagePriority(string stage)
        {
            this.GetStageInfo(stage, out int priority, out _);
            return priority;
        }

        public string GetLegacyVersionStage(Version version)
        {
            return this.FormatLegacyVersionStage(version);
        }

        public Version? GetSemanticVersion(string versionStage)
        {
            var releaseRexExpression = new Regex("^([0-9]+)\\.([0-9]+)$");
            var nonReleaseExpression = new Regex("^([0-9]+)\\.([0-9]+)\\s(\\w+)\\s([0-9]+)$");

            Match releaseMatch = releaseRexExpression.Match(versionStage);

            if (releaseMatch.Success)
            {
                return this.ParseLegacyReleaseVersion(releaseMatch);
            }

            Match nonReleaseMatch = nonReleaseExpression.Match(versionStage);

            if (nonReleaseMatch.Success)
            {
                return this.ParseLegacyNonReleaseVersion(nonReleaseMatch);
            }

            return Version.TryParse(versionStage, out Version version) ? version : null;
        }

        public string FormatVersionStage(Version version, string stage)
        {
            stage = this.FormatStage(stage);

            if (string.IsNullOrEmpty(stage))
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}.{1}.{2}",
                    version.Major,
                    version.Minor,
                    version.Build);
            }

            return stage.StartsWith(HotfixStage, StringComparison.OrdinalIgnoreCase) ?
                  string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2} {3}", version.Major, version.Minor, version.Build, stage) :
                  string.Format($"{version} {stage}");

        }

        public bool IsLegacyVersion(Version version)
        {
            return version < NewVersion;
        }

        /// <summary>
        /// Priorities run alpha 1, beta 2, rc 3, release or unknown 4, hc 5, hotfix 6;
        /// GetMastertoolStageFromFile keeps the highest.
        /// </summary>
        private void GetStageInfo(string stage, out int priority, out string formattedStage)
        {
            if (string.IsNullOrEmpty(stage))
            {
                priority = 4;
                formattedStage = string.Empty;
                return;
            }

            string lowerCaseStage = stage.ToLower(CultureInfo.CurrentCulture);
            
            switch (lowerCaseStage)
            {
                case "alpha":
                    priority = 1;
                    formattedStage = AlphaStage;
                    return;

                case "beta":
                    priority = 2;
                    formattedStage = BetaStage;
                    return;

                case "rc":
                    priority = 3;
                    formattedStage = ReleaseCandidateStage;
                    return;

                default:
                    // Only a stage starting with "hc." counts as HC; Substring(3) drops that
                    // prefix, so "hc.1" becomes "HC 1".
                    if (lowerCaseStage.StartsWith($"{HotfixCandidateStage.ToLower()}.", StringComparison.OrdinalIgnoreCase))
                    {
                        priority = 5;
                        string number = lowerCaseStage.Substring(3);
                        formattedStage =$"{HotfixCandidateStage} {number}";
                        return;
                    }

                    break;
            }

            // Reached only from the default case; Substring(7) drops "hotfix.", so "hotfix.12"
            // becomes "Hotfix 12".
            if (lowerCaseStage.StartsWith($"{HotfixStage.ToLower()}.", StringComparison.OrdinalIgnoreCase))
            {
                priority = 6;
                string number = lowerCaseStage.Substring(7);
                formattedStage = $"{HotfixStage} {number}";
                return;
            }

            // Any other text, such as "hotfix" without a dot, is treated like a release with no
            // stage.
            priority = 4;
            formattedStage = string.Empty;
        }

        private string FormatLegacyVersionStage(Version version)
        {
            if (version.Build == 300 || (version.Major == 3 && version.Minor == 30))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1:D2}", version.Major, version.Minor);
            }

            int stageBuildNumber = version.Build;
            string stage = string.Empty;

            // Each stage owns a block of 100 build numbers and the block offset is removed: Build
            // 205 gives RC 05, and Build 312 gives Hotfix 12.
            if (version.Build >= 0 && version.Build < 100)
            {
                stageBuildNumber = version.Build;
                stage = AlphaStage;
            }
            else if (version.Build >= 100 && version.Build < 200)
            {
                stageBuildNumber = version.Build - 100;
                stage = BetaStage;
            }
            else if (version.Build >= 200 && version.Build < 300)
            {
                stageBuildNumber = version.Build - 200;
                stage = ReleaseCandidateStage;
            }
            else if (version.Build > 300)
            {
                stageBuildNumber = version.Build - 300;
                stage = HotfixStage;
            }

            string formattedStageBuildNumber = stageBuildNumber.ToString("D2", CultureInfo.InvariantCulture);
            return string.Format(CultureInfo.InvariantCulture, $"{version.Major}.{version.Minor:D2} {stage} {formattedStageBuildNumber}");
        }

        private Version ParseLegacyReleaseVersion(Match match)
        {
            int major = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            int minor = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);

            return new Version(major, minor, 300, 0);
        }

        /// <summary>
        /// Group 3 is the stage word and group 4 its number; an unknown stage yields -1 and so
        /// null.
        /// </summary>
        private Version? ParseLegacyNonReleaseVersion(Match match)
        {
            int major = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            int minor = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            string stage = match.Groups[3].Value;
            string buildNumber = match.Groups[4].Value;
            int buildVersionNumber = this.GetLegacyBuildVersionNumber(stage, buildNumber);

            return buildVersionNumber == -1 ? null : new Version(major, minor, buildVersionNumber, 0);
        }

        /// <summary>
        /// Reverses the blocks of FormatLegacyVersionStage by adding 0, 100, 200 or 300 for Alpha,
        /// Beta, RC or Hotfix, matched case-sensitively. int.Parse throws if the digits overflow an
        /// int.
        /// </summary>
        private int GetLegacyBuildVersionNumber(string stage, string buildString)
        {
            int build = int.Parse(buildString, CultureInfo.InvariantCulture);

            switch (stage)
            {
                case AlphaStage:
                    return build;
                case BetaStage:
                    return build + 100;
                case ReleaseCandidateStage:
                    return build + 200;
                case HotfixStage:
                    return build + 300;
                default:
                    return -1;
            }
        }
    }
}
