/*
 * Declares one processing step that works on a passed StringBuilder.
 */
using System.Text;

namespace PELTELOR.ElreVia.VisuGenerated.Visualisation.Placeholder
{
    interface ITokenProcessing
    {
        /// <summary>
        /// Implementations must assign the out flag before returning normally.
        /// </summary>
        void Perform(StringBuilder sb, out bool bFirstTokenReplaced);
    }
}
