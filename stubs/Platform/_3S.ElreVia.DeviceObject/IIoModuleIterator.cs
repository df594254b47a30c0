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
    }
}
