using System;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// The profile is older than generated visualisation assemblies: its repository names no
    /// assembly to load.
    /// </summary>
    public class GeneratedAssemblyNotLoadedDueToOldProfileException : Exception
    {
        public GeneratedAssemblyNotLoadedDueToOldProfileException(string stProfileName)
            : base(stProfileName)
        {
            ProfileName = stProfileName;
        }

        public string ProfileName { get; }
    }
}
