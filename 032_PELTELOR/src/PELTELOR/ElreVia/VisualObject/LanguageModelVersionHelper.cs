using System;
using System.Globalization;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The version of the textual language model a visualisation writes: written from its callers,
    /// the visual object, which writes the version comment first in every model it writes, and the
    /// conversion of stored models, which reads it back to choose the converters to run. The recent
    /// version is the one the last converter (GetName, 5) reaches.
    /// </summary>
    internal static class LanguageModelVersionHelper
    {
        internal const int RecentVersion = 5;

        private const string VersionCommentPrefix = "LanguageModelVersion=";

        /// <summary>The text of the version comment of a model of the recent version.</summary>
        internal static string RecentVersionComment
        {
            get { return GetVersionComment(RecentVersion); }
        }

        /// <summary>The text of the version comment of a model of that version.</summary>
        internal static string GetVersionComment(int nVersion)
        {
            return VersionCommentPrefix + nVersion.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The version a version comment's text names; 0 (the first version, written without a comment) for any other text.</summary>
        internal static int GetVersion(string stComment)
        {
            int nVersion;
            if (stComment != null)
            {
                stComment = stComment.Trim();
                if (stComment.StartsWith(VersionCommentPrefix, StringComparison.Ordinal)
                    && int.TryParse(stComment.Substring(VersionCommentPrefix.Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out nVersion))
                {
                    return nVersion;
                }
            }
            return 0;
        }
    }
}
