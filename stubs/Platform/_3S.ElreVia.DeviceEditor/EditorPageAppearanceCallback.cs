// Stand-in for the host platform: the OEM customization's answer (section "DeviceEditor", key "AppearanceCallback")
// to whether a page of a device's editor shows.
using System;

namespace _3S.ElreVia.DeviceEditor
{
    public delegate void EditorPageAppearanceCallback(int nProjectHandle, Guid objectGuid, IBaseDeviceEditor editor, IEditorPage page, ref bool bShowEditor);
}
