/*
 * Reads EtherCAT sync manager settings stored as host parameters on a connector. One parameter
 * holds the channel count, and channel n sits under that parameter id plus n, with sub-elements
 * for physical start address, length, flags and type. GetSyncManagersFromDevice takes the count
 * from GetNumberofSyncManagers, then converts each channel's strings into an array of channel
 * structs.
 */
using System;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.CYTATRO;
using static Evsatro.CYTATRO.AP;
using _3S.ElreVia.Utilities;


namespace _3S.ElreVia.Ethercat
{
    public abstract class SyncManager
    {

        //retrieve number of Sync Managers from stored host parameter of the connector
        public static int GetNumberofSyncManagers(IConnector con)
        {
            if (con == null) return 0;
            if (!con.HostParameterSet.Contains(ETCConstants.ETC_SYNCMANPARAADR))
                return 0;
            string strValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_SYNCMANPARAADR).Value;
            if (strValue.Length == 0) return 0;
            
            int iResult;

            // A failed parse sets iResult to 0. So a missing connector, a missing count parameter,
            // an empty value and non-numeric text all give 0.
            int.TryParse(strValue, out iResult);

            return iResult;
        }
        public static ETCStructSyncChannel[] GetSyncManagersFromDevice(IConnector con)
        {
            // A null connector gives null, but zero channels gives an empty array, so callers can
            // tell the two cases apart.
            if (con == null) return null;

            int iCount = GetNumberofSyncManagers(con);
            if (iCount == 0) return new ETCStructSyncChannel[0];
            IConverterFromIEC converter = Deps.LanguageModelMgr.GetConverterFromIEC();

            ETCStructSyncChannel[] syncData = new ETCStructSyncChannel[iCount];
            // Ids are one-based offsets from the count parameter. With a count of 3, ids base+1,
            // base+2 and base+3 fill slots 0, 1 and 2.
            for (uint iRun = 1; iRun <= iCount; iRun++)
            {
                IParameter par = con.HostParameterSet.GetParameter(ETCConstants.ETC_SYNCMANPARAADR + iRun);
                ETCStructSyncChannel sync = new ETCStructSyncChannel();
                // A missing channel parameter leaves its slot at the array default instead of
                // failing.
                if (par != null)
                {
                    ushort u;
                    string value = par.SubElements[ETCConstants.ETC_PARAMETER_SYNC_PHYSADDR].Value;//start physical addres
                    ConvertHelper.ConvertToUInt16(converter, value, out u);
                    sync.uiPhysStartAdr = u;
                    value = par.SubElements[ETCConstants.ETC_PARAMETER_SYNC_LENGTH].Value;//length
                    ConvertHelper.ConvertToUInt16(converter, value, out u);
                    sync.uiLength = u;
                    value = par.SubElements[ETCConstants.ETC_PARAMETER_SYNC_FLAGTYPE].Value;// type flags
                    ConvertHelper.ConvertToByte(converter, value, out sync.byFlagTypeDir);
                    value = par.SubElements[ETCConstants.ETC_PARAMETER_SYNC_FLAGEVENT].Value;//flag events
                    ConvertHelper.ConvertToByte(converter, value, out sync.byFlagEvent);
                    value = par.SubElements[ETCConstants.ETC_PARAMETER_SYNC_FLAGCTRL].Value;//flag control
                    ConvertHelper.ConvertToByte(converter, value, out sync.byFlagCtrl);
                    value = par.SubElements[ETCConstants.ETC_PARAMETER_SYNC_TYPE].Value;//type
                    ConvertHelper.ConvertToByte(converter, value, out sync.byType);
                    syncData[iRun - 1] = sync;
                }
            }
            return syncData;
        }
    }

}
