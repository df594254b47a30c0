/*
 * Factory that gives RedundancyDeviceEditor to any device in category 44000, scoring it 1000 and
 * every other device -1; Create ignores paramFilter and hands the device object to the editor.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Plugin.Configurations.Editors;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.RedundancyLink
{
    [TypeGuid("{98a44717-ac80-4fa5-bcfd-7a5ac490bbac}")]
    public class RedundancyDeviceEditorFactory : IDeviceEditorFactory
    {
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            return new RedundancyDeviceEditor(deviceObject);
        }

        public int GetMatch(IDeviceObject deviceObject)
        {
            if (DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 44000))
            {
                return 1000;
            }

            return -1;
        }
    }
}
