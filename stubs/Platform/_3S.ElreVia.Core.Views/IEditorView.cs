// Stand-in for the host platform: a view that edits one object.
using System;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Core.Views
{
    public interface IEditorView : IView
    {
        IEditor Editor { get; }

        void SetObject(int projectHandle, Guid objectGuid);

        void Select(long nPosition, int nLength);
    }
}
