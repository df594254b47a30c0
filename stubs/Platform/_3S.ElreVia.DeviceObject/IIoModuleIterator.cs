// Stand-in for the host platform: walks the I/O modules below a connector; a module gives an
// editor helper that hands out its connector.
using System;

namespace _3S.ElreVia.DeviceObject
{
    public interface IIoModuleIterator : IDisposable
    {
        IIoModule Current { get; }

        bool MoveToFirstChild();

        bool MoveToNextSibling();

        bool MoveToParent();
    }

    public interface IIoModule
    {
        bool IsConnector { get; }

        IIoModuleEditorHelper CreateEditorHelper();
    }

    public interface IIoModuleEditorHelper : IDisposable
    {
        IConnector GetConnector(bool bToModify);

        /// <summary>Stores the module's changed parameters in its object (commit: for good).</summary>
        void Save(bool commit, _3S.ElreVia.Core.Objects.IEditor editor);
    }
}
