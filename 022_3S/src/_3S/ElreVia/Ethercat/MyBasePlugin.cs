/*
 * Plain data holders for an EtherCAT configuration. EthercatSlaveData gathers one slave's
 * identity, addresses, distributed-clock settings, EEPROM bytes, mailbox and process-data setup,
 * I/O variables, init commands and FMMU channels. EthercatCyclicData and EthercatCyclicFrame
 * describe cyclic commands, and their EthercatCopyInfo lists map bit ranges between offsets. None
 * of these classes has methods; every field is public and is filled and read elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using _3S.ElreVia;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core;
using System.Windows.Forms;

namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// Per-slave record. The list fields start empty, while byEEprom, pdoitems, processdata and
	/// mailbox start null until something assigns them.
	/// </summary>
	public class EthercatSlaveData
	{
		public Guid objectGuid = Guid.Empty;
		public string stName = string.Empty;
		public int iAutoIncAddr = 0x0;
        public int iPhysAddr = 1001;
        public string stPhysics = "YY";
        public int iVendorID = 0x0;
		public int iProductCode = 0x0;
		public int iRevisionNo = 0x0;
        public int iSerialNo = 0x0;
		public int iInputBitSize = 0;
        public int iOutputBitSize = 0;
        /// <summary>
        /// Both fields start at -1, unlike the other integer fields, which start at 0.
        /// </summary>
        public int iLastSlave = -1;
        public int iLastSlavePort = -1;

        /// <summary>
        /// Distributed-clock and sync settings default to disabled with zero cycle and shift times.
        /// iCalculatedSync1CycleTime is kept apart from iSync1CycleTime.
        /// </summary>
        public bool	bDCEnable		= false;
		public bool	bSync0Enable	= false;
		public bool	bSync1Enable	= false;
		public int iSync0CycleTime	= 0;
		public int iSync1CycleTime	= 0;
        public int iCalculatedSync1CycleTime = 0;
		public int iSync0ShiftTime	= 0;
		public int iSync1ShiftTime	= 0;
        public byte byCyclicUnitControl = 0x0;

        public byte[] byEEprom;
		
		public List<EtherCATConfigClass.EtherCATConfigConfigSlaveMailboxProtocol> liProtocols = new List<EtherCATConfigClass.EtherCATConfigConfigSlaveMailboxProtocol>();
        public EtherCATConfigClass.EtherCATConfigConfigSlaveProcessData processdata;
        public EtherCATConfigClass.EtherCATConfigConfigSlaveMailbox mailbox;

        public ArrayList pdoitems;
		/// <summary>
		/// Each entry carries its own bit offset and bit size.
		/// </summary>
		public List<EthercatInOutput> Inputs = new List<EthercatInOutput>();
		public List<EthercatInOutput> Outputs = new List<EthercatInOutput>();
		public List<EtherCATConfigClass.ECatCmdType> initcommands = new List<EtherCATConfigClass.ECatCmdType>();
        public List<ETCStructMMUChannel> liFMMUS = new List<ETCStructMMUChannel>();

        public List<EthercatCyclicData> liCyclicCmds = new List<EthercatCyclicData>();
        public List<EtherCATConfigClass.EtherCATConfigConfigCyclicFrameCmd> liAdditionalCyclicCmds = new List<EtherCATConfigClass.EtherCATConfigConfigCyclicFrameCmd>();
    }

	/// <summary>
	/// One process-data variable, given by name, data type as text, width in bits and bit offset.
	/// </summary>
	public class EthercatInOutput
	{
		public string stName;
		public string stDataType;
		public int iBitSize;
		public int iBitOffs;
	}

    /// <summary>
    /// One copy of uiBitSize bits from a source offset to a destination offset. A
    /// default-constructed entry has size 0.
    /// </summary>
    public class EthercatCopyInfo
    {
        public uint uiSrcOffset = 0;
        public uint uiDstOffset = 0;
        public uint uiBitSize = 0;
    }

	/// <summary>
	/// One cyclic command for a slave. cmdType stays ECAT_CMD_UNKNOWN until it is set, and the two
	/// flags record whether the command carries inputs, outputs or both.
	/// </summary>
	public class EthercatCyclicData
	{
		public CyclicDataCmdType cmdType = CyclicDataCmdType.ECAT_CMD_UNKNOWN;
		public uint uiStartAddress = 0;
        public uint uiStartBit = 0;
		public uint uiOffset = 0;
        public uint uiStartOffset = 0;
		public bool bHasInputs = false;
		public bool bHasOutputs = false;

        public List<EthercatCopyInfo> liCopyInfos = new List<EthercatCopyInfo>();
    }

    /// <summary>
    /// Frame-level cyclic command that holds a byte size and an expected working counter, along
    /// with its own list of copy mappings.
    /// </summary>
    public class EthercatCyclicFrame
    {
        public CyclicDataCmdType cmdType = CyclicDataCmdType.ECAT_CMD_UNKNOWN;
        public UInt32 uiByteSize = 0;
        public UInt32 uiStartAddress = 0;
        public UInt32 uiExpectedWorkingCounter = 0;
        public UInt32 uiOffset = 0;

        public List<EthercatCopyInfo> liCopyInfos = new List<EthercatCopyInfo>();
    }
}
