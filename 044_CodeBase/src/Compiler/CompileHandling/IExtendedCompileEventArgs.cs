using System;
using CdsObjectsHelper.Editors;

namespace CodeBase.Compiler.CompileHandling
{
    /// <summary>
    /// A compile about to start, with one group of editors its listeners share; what they change
    /// through the group is saved together once all of them have run.
    /// </summary>
    public interface IExtendedCompileEventArgs
    {
        Guid ApplicationGuid { get; }

        IGroupEditors Editors { get; }
    }

    public delegate void ExtendedCompileEventHandler(object sender, IExtendedCompileEventArgs e);

    internal class ExtendedCompileEventArgs : IExtendedCompileEventArgs
    {
        public ExtendedCompileEventArgs(Guid applicationGuid, IGroupEditors editors)
        {
            ApplicationGuid = applicationGuid;
            Editors = editors;
        }

        public Guid ApplicationGuid { get; }

        public IGroupEditors Editors { get; }
    }
}
