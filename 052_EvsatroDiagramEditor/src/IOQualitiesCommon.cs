/*
 * Shared constants naming the quality variable list.
 */
namespace Evsatro.DiagramEditor
{
    public static class IOQualitiesCommon
    {
        public const string GvlName = "IOQualities";
        /// <summary>
        /// Composite format string, where {0} is the format placeholder.
        /// </summary>
        public const string QualityVariableName = "QUALITY_{0}";
        public const string QualityVarType = "LibDataTypes.QUALITY";
    }
}
