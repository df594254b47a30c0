namespace PELTELOR.ElreVia.VisualElem
{
    #region Imports

    using PELTELOR.ElreVia.Core.Objects;

    #endregion

    /// <summary>
    /// One command of an execute-command input action: the command's identifier and its two parameters
    /// (texts, or expressions the code generation takes as snippets).
    /// </summary>
    [StorageVersion("3.3.0.0")]
    public class ExecuteCommandItem : GenericObject2
    {
        [DefaultSerialization("Command")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        public string Command { get; set; } = string.Empty;

        [DefaultSerialization("Parameter1")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        public string Parameter1 { get; set; } = string.Empty;

        [DefaultSerialization("Parameter2")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        public string Parameter2 { get; set; } = string.Empty;

        /// <summary>
        /// The byte tag of a parameter's code snippet: the command's index (below 128) and the parameter
        /// (0 for Parameter1, 1 for Parameter2).
        /// </summary>
        public static class CodeGenerationHelper
        {
            public static byte CombineSourcePosition(int nCommandIndex, byte bParameterIndex)
            {
                return (byte)((nCommandIndex << 1) | (bParameterIndex & 1));
            }

            public static void SplitSourcePosition(long lTag, out int nCommandIndex, out byte bParameterIndex)
            {
                byte bTag = (byte)lTag;
                nCommandIndex = bTag >> 1;
                bParameterIndex = (byte)(bTag & 1);
            }
        }
    }
}
