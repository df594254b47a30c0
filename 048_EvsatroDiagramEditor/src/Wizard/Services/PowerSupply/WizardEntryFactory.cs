/*
 * Builds wizard device entries. It either resolves the newest device description for a type and id
 * through an injected lookup, or wraps a description it is given in a DeviceDescriptionEntry.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using NetExtensions;
using CdsObjectsHelper.Devices.Services;
using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Wizard.Services.PowerSupply
{
    public class WizardEntryFactory : IWizardEntryFactory
    {
        private readonly IGetNewestDeviceDescription getNewestDeviceDescription;

        /// <summary>
        /// Parameterless form that takes the newest-description lookup from the shared Deps
        /// container.
        /// </summary>
        public WizardEntryFactory() 
            : this(Deps.GetNewestDeviceDescription)
        {
        }

        public WizardEntryFactory(IGetNewestDeviceDescription getNewestDeviceDescription)
        {
            getNewestDeviceDescription.RequireArgNotNull(nameof(getNewestDeviceDescription));
            this.getNewestDeviceDescription = getNewestDeviceDescription;
        }

        public IDeviceDescriptionEntry CreateDeviceDescriptionEntry(int deviceType, string deviceId)
        {
            // The description found here is passed unchanged to the overload below, which builds
            // the entry.
            var deviceDescription = getNewestDeviceDescription.Execute(deviceType, deviceId);

            return CreateDeviceDescriptionEntry(deviceDescription);
        }

        public IDeviceDescriptionEntry CreateDeviceDescriptionEntry(IDeviceDescription description)
        {
            return new DeviceDescriptionEntry(description);
        }
    }
} 
