/*
 * Converts between Version objects and stage strings, formats stages, ranks them by integer
 * priority and flags legacy versions.
 */
namespace Evsatro.DiagramEditor.Services.Mastertool.Versions
{
    using System;

    public interface IVersionConverter
    {
        string GetLegacyVersionStage(Version version);

        Version GetSemanticVersion(string versionStage);

        string FormatVersionStage(Version version, string stage);

        string FormatStage(string stage);

        int GetStagePriority(string stage);

        bool IsLegacyVersion(Version version);
    }
}
