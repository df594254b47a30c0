using System;

namespace Evsatro.DiagramEditor.Plugin.ProjectConstraints
{
    /// <summary>
    /// This interface is used to verify the project constraints after the compile
    /// </summary>
    interface IProjectConstraints
    {
        /// <param name="projectHandle">projectHandle of the project where the constraints in the library are checked</param>
        void VerifyOnAfterCompile(int projectHandle, Guid applicationGuid);
    }
}
