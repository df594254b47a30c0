/*
 * Creates I/O module models from a device id and a display text. It asks the hardware factory for
 * a local module model, then uses that device's info name as the I/O module's name.
 */
using _3S.ElreVia.Core.Components;
using CommunityToolkit.Diagnostics;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.Wizard.Hardware;

namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    [TypeGuid("{E3225CEB-5806-4246-BF9D-D6B8AC2606B3}")]
    internal class IoModuleModelFactory : IIoModuleModelFactory
    {
        private readonly IHardwareFactory hardwareFactory;

        /// <summary>
        /// The parameterless constructor takes the hardware factory from Deps.
        /// </summary>
        public IoModuleModelFactory()
            : this(Deps.HardwareFactory)
        {
        }

        public IoModuleModelFactory(IHardwareFactory hardwareFactory)
        {
            Guard.IsNotNull(hardwareFactory, nameof(hardwareFactory));

            this.hardwareFactory = hardwareFactory;
        }

        public IIoModuleModel Create(string deviceId, string text)
        {
            // A null id yields null instead of a model, so callers must handle null entries.
            if (deviceId == null)
            {
                return null;
            }

            var moduleModel = hardwareFactory.CreateModuleModel(40065, deviceId, ModuleType.Local);
            // The name comes from the device description, not from the text argument, which is
            // used only as the display text.
            var moduleName = moduleModel.DeviceDescription.DeviceInfo.Name;
            return new IoModuleModel(moduleModel, moduleName, text);
        }
    }
}
