/*
 * Supplies the product's own images to the device communication editor. Gateway and NoteSplash
 * each get their matching image, and every other image type, for any device, gets the PLC image.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceCommunicationEditor;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{1dc2b563-16a9-44de-b191-b801ac13765f}")]
    public class CustomImageProvider : ICustomImageProvider
    {
        object ICustomImageProvider.GetCustomImageOrIcon(CustomImageType imageType, IDeviceIdentification deviceid)
        {
            if(imageType == CustomImageType.Gateway )
            {
                return ProductOEMCustomization.Gateway;
            }
            
            if(imageType == CustomImageType.NoteSplash )
            {
                return ProductOEMCustomization.NoteSplash;
            }
            
            return ProductOEMCustomization.PLC;
        }
    }
}
