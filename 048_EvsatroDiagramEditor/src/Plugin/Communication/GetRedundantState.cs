/*
 * Reads the redundancy state of the connected CPU from the redundancy service group, taking the
 * first reply byte as a RedundantState value.
 */
using _3S.ElreVia.Core.Online;

namespace Evsatro.DiagramEditor.Plugin.Communication
{
    public class GetRedundantState : ICustomService
    {
        #region Constants
        private const int IPRequestCommand = 1;
        #endregion

        #region ICustomService Implementation

        public object Execute(IOnlineDevice10 device)
        {
            var customServiceWriter = device.CreateCustomService(CommunicationServices.RedundantServiceGroup, IPRequestCommand, 0);
            var content = device.ExecuteService(customServiceWriter).GetContent();

            // Bytes after the first are ignored, and an empty reply maps to ComError.
            if (content.Length != 0)
            {
                return (RedundantState)content[0];
            }

            return RedundantState.ComError;
        }

        #endregion
    }
}
