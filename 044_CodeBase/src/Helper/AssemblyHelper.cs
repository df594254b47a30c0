using System;
using System.Reflection;

namespace CodeBase.Helper
{
    /// <summary>
    /// Helpers about assemblies.
    /// </summary>
    public static class AssemblyHelper
    {
        /// <summary>
        /// Gets the local file path the assembly was loaded from.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>The full path of the assembly file.</returns>
        public static string GetFilePath(Assembly assembly)
        {
            return new Uri(assembly.CodeBase).LocalPath;
        }
    }
}
