using System;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// A generated visualisation assembly could not be loaded or gives no usable access class; it
    /// names the assembly's file and says why.
    /// </summary>
    public class GeneratedAssemblyLoadingFailedException : Exception
    {
        public GeneratedAssemblyLoadingFailedException(string stFileName, string stReason)
            : base(stReason)
        {
            FileName = stFileName;
        }

        public GeneratedAssemblyLoadingFailedException(string stFileName, Exception innerException)
            : base(innerException.Message, innerException)
        {
            FileName = stFileName;
        }

        public string FileName { get; }
    }
}
