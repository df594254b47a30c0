using System;
using System.Linq;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP
{
    [TypeGuid("{9F5DB46E-3E49-467c-9895-4FA2E0FA6B1C}")]
    public class UpdateParameterFactory : IUpdateDeviceParametersFactory
    {
        #region IUpdateDeviceParametersFactory Members

        /// <summary>
        /// Claims only scanners and targets of EtherNet/IP and DeviceNet; a null device or any
        /// other type, including EtherNet/IP modules and adapters, is left to other factories.
        /// </summary>
        public bool GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            if (deviceObject != null)
            {
                if ((deviceObject.DeviceIdentification.Type == CIPConstants.ETHERNETIPSCANNER_TYPE) ||
                    (deviceObject.DeviceIdentification.Type == CIPConstants.ETHERNETIPTARGET_TYPE) ||
                    (deviceObject.DeviceIdentification.Type == CIPConstants.DEVICENETSCANNER_TYPE) ||
                    (deviceObject.DeviceIdentification.Type == CIPConstants.DEVICENETTARGET_TYPE))
                {
                    return true;
                }
            }
            return false;
        }

        public void StartUpdateParameters(IDeviceObject deviceObject, IConnector connector)
        {
            
        }

        public void EndUpdateParameters(IDeviceObject deviceObject, IConnector connector)
        {
           
        }

        /// <summary>
        /// An old value is kept when the user could set it in the editor, and the remote adapter
        /// instance is always kept even when it is not settable.
        /// </summary>
        public bool MergeParameter(IParameterSet paramset, IParameter oldparam, IParameter newparam)
        {
            /*
             *Merge all parameters that are settable over GUI 
             * 
             * */
            if((oldparam.Id == CIPConstants.ETHERNETIPSCANNER_REMOTEADAPTERINSTANCE) || (oldparam.GetAccessRight(false) & AccessRight.Settable) == AccessRight.Settable)
            {
                return true;
            }
            return false; 
        }

        /// <summary>
        /// Returning true for every new parameter keeps the list complete, so no remaining
        /// parameter has to be moved after a removal.
        /// </summary>
        public bool AddParameter(IParameterSet paramset, IParameter newparam)
        {
            /*
             * Always add new parameter to paramset regardless of the parameters attributes. If you decide
             * to remove parameters from the list, you have to move the parameters that are
             * still in the list with IParameterSet2.MoveParameter From device in Editor
             * */
            return true;
        }

        #endregion
    }
}
