using System.Collections.Generic;

namespace Crash
{
    /// <summary>
    /// Gives the files a crash report takes along.
    /// </summary>
    public interface ICrashExtraFiles
    {
        /// <summary>
        /// Gets the extra files to save.
        /// </summary>
        /// <param name="projectPath">The project path this crash belongs to if available.</param>
        IEnumerable<CrashExtraFile> GetExtraFiles(string projectPath);
    }
}
