using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisuGenerated.Assignments
{
    /// <summary>
    /// The parameters that a frame hands to a visualisation it shows, or that a dialog is opened
    /// with: one assignment per parameter.
    /// </summary>
    class VisualisationParameters : IVisualisationParameters3
    {
        private IFrameParameterAssignment[] _assignments;

        public void Initialize(IFrameParameterAssignment[] assignments, IVisuMessageManager messageManager, IVisualizationData visualizationData)
        {
            _assignments = assignments;
        }

        public IFrameParameterAssignment[] Assignments
        {
            get { return _assignments; }
        }

        /// <summary>
        /// The class of an IEC type as a type node names it: the elementary types by their name,
        /// no type for an empty name, every other type (arrays, structures, pointers) as user defined.
        /// </summary>
        internal static TypeClass DetermineType(string stType)
        {
            if (string.IsNullOrEmpty(stType) || stType.Trim().Length == 0)
            {
                return TypeClass.Nothing;
            }
            switch (stType.Trim().ToUpperInvariant())
            {
                case "BOOL": return TypeClass.Bool;
                case "BYTE": return TypeClass.Byte;
                case "WORD": return TypeClass.Word;
                case "DWORD": return TypeClass.DWord;
                case "SINT": return TypeClass.SInt;
                case "INT": return TypeClass.Int;
                case "DINT": return TypeClass.DInt;
                default: return TypeClass.Userdef;
            }
        }
    }
}
