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

        internal bool HasAssignments
        {
            get { return _assignments != null && _assignments.Length > 0; }
        }

        /// <summary>The position of the frame element that assigns the parameters.</summary>
        internal long SourcePosition { get; set; }

        /// <summary>The visualisation the parameters are handed to (its name and namespace) and those of the visualisation referencing it.</summary>
        internal string ReferencedVisualization { get; private set; }

        internal string ReferencedNamespace { get; private set; }

        internal VisualisationParameters ParentParameters { get; private set; }

        internal void SetReferencedVisualization(string stVisualization, string stNamespace, VisualisationParameters parentParameters)
        {
            ReferencedVisualization = stVisualization;
            ReferencedNamespace = stNamespace;
            ParentParameters = parentParameters;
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
