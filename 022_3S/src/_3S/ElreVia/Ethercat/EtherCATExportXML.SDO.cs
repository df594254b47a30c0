using System;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.CYTATRO;

using EtherCATConfig = _3S.ElreVia.Ethercat.EtherCATConfigClass;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// The rest of EtherCATExportXML: the sync manager kinds and the CoE (SDO) init commands.
    /// </summary>
    public partial class EtherCATExportXML
    {
        /// <summary>
        /// Kind of a sync manager as the device description stores it (ETC_PARAMETER_SYNC_TYPE):
        /// the mailbox the slave writes is the master's receive mailbox ("mailbox in"), the one it
        /// reads is the master's send mailbox ("mailbox out").
        /// </summary>
        enum MailboxTypes
        {
            SMT_INPUT = 0,
            SMT_OUTPUT = 1,
            SMT_MBXWRITE = 2,
            SMT_MBXREAD = 3,
        }

        /// <summary>
        /// Function for creating a CoE init command (SDO download).
        /// </summary>
        /// <param name="iIndex">object index</param>
        /// <param name="iSubIndex">sub index</param>
        /// <param name="iSize">size in bits</param>
        /// <param name="stName">Comment</param>
        /// <param name="stValue">value, or comma separated list of byte values for complete access</param>
        /// <param name="stDataType">data type of the value</param>
        /// <param name="iTimeout">timeout</param>
        /// <param name="stTransition">transition of the command</param>
        /// <param name="bCompleteAccess">true, if the object is written with complete access</param>
        /// <returns>created command</returns>
        private EtherCATConfig.EtherCATConfigConfigSlaveMailboxCoEInitCmd AddSDOCmd(int iIndex, int iSubIndex, int iSize, string stName, string stValue, string stDataType, int iTimeout, string stTransition, bool bCompleteAccess)
        {
            EtherCATConfig.EtherCATConfigConfigSlaveMailboxCoEInitCmd tmpSdo = new EtherCATConfig.EtherCATConfigConfigSlaveMailboxCoEInitCmd();
            tmpSdo.Comment = stName;
            tmpSdo.Timeout = iTimeout;
            tmpSdo.Ccs = 1;
            tmpSdo.Index = iIndex;
            tmpSdo.SubIndex = iSubIndex;
            tmpSdo.CompleteAccess = bCompleteAccess;

            IConverterFromIEC ifec = AP.Deps.LanguageModelMgr.GetConverterFromIEC();
            stValue = stValue ?? string.Empty;
            stDataType = (stDataType ?? string.Empty).ToUpperInvariant();
            byte[] byData;
            if (bCompleteAccess)
            {
                string[] result = stValue.Split(',');
                byData = new byte[result.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    ConvertHelper.ConvertToByte(ifec, result[i].Trim(), out byData[i]);
                }
            }
            else if (stDataType.Contains("REAL"))
            {
                ConvertHelper.ConvertToDouble(ifec, stValue, out double dVal);
                byData = stDataType.Contains("LREAL") ? BitConverter.GetBytes(dVal) : BitConverter.GetBytes((float)dVal);
            }
            else
            {
                // A scalar value is stored little-endian in the given number of bytes; unparsable
                // text leaves the bytes at zero.
                if (!ConvertHelper.ConvertToUInt32(ifec, stValue, out uint uiVal) && ConvertHelper.ConvertToInt32(ifec, stValue, out int iVal))
                {
                    uiVal = unchecked((uint)iVal);
                }
                byData = new byte[iSize / 8];
                for (int z = 0; z < byData.Length; z++)
                {
                    byData[z] = (byte)(uiVal & 0xFF);
                    uiVal = uiVal >> 8;
                }
            }
            tmpSdo.Data = byData;

            // Unknown or empty transition strings fall back to PS.
            tmpSdo.Transition = new EtherCATConfig.TransitionType[]
            {
                stTransition == "SO" ? EtherCATConfig.TransitionType.SO :
                stTransition == "SP" ? EtherCATConfig.TransitionType.SP :
                stTransition == "OP" ? EtherCATConfig.TransitionType.OP :
                stTransition == "OS" ? EtherCATConfig.TransitionType.OS :
                                       EtherCATConfig.TransitionType.PS
            };

            return tmpSdo;
        }
    }
}
