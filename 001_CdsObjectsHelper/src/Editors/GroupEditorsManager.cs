/*
 * Hands out a new, empty editor group on every call, so groups never share editors.
 */
using _3S.ElreVia.Core.Components;

namespace CdsObjectsHelper.Editors
{
    [TypeGuid("{6C0E8B51-2F4D-4B7A-9E3C-5A1D7F2B8C40}")]
    internal class GroupEditorsManager : IGroupEditorsManager
    {
        public IGroupEditors CreateGroup() => new GroupEditors();
    }
}
