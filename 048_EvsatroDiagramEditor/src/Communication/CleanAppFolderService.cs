/*
 * Sends one custom service request to an online device and always returns null.
 */
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Communication
{

    public class CleanAppFolderService : ICustomService
    {
        public object Execute(IOnlineDevice10 device)
        {
            ICustomServiceWriter writer = device.CreateCustomService(270925828, 1, 0);

            device.ExecuteService(writer);

            // Nothing from the device is read back, so callers receive no result.
            return null;
        }
    }
}
