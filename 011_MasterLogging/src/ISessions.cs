/*
 * Opens and closes nested timed sessions; in Sessions, End closes the session most recently opened
 * by Begin.
 */
using System.Diagnostics.CodeAnalysis;

namespace MasterLogging
{
    public interface ISessions
    {
        void Begin(string tag, params LogProperty[] properties);

        [SuppressMessage("Naming", "CA1716:Identifiers should not match keywords", Justification = "'End' is not C# keyword.")]
        void End(params LogProperty[] properties);
    }
}
