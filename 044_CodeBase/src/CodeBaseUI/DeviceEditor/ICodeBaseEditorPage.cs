using System;
using _3S.ElreVia.DeviceEditor;

namespace CodeBaseUI.DeviceEditor
{
    /// <summary>
    /// A page of an <see cref="AbstractDeviceEditor"/>: the host's editor page that reloads its
    /// values from the device and saves them into it.
    /// </summary>
    public interface ICodeBaseEditorPage : IEditorPage3, IEditorPageAppearance2, IDisposable
    {
        void Reload();

        void Save();
    }
}
