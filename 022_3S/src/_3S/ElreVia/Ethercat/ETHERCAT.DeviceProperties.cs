using System;
using System.Collections;
using System.Collections.Generic;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// One entry of a parameter list for a device, holding its object address, type, value and the
	/// flags used when it is written.
	/// </summary>
	public class SDOITEM
	{
		public uint uiLine;
		public uint uiIndex;
		public ushort usSubIndex;
		public uint uiSize;
		public string sName;
		private string _sDataType;
		/// <summary>
		/// Setting the type to "bool" (any case) adds the False/True enum texts; setting it to bool
		/// a second time throws, because SortedList.Add rejects the duplicate keys 0 and 1.
		/// </summary>
		public string sDataType
		{
			get
			{
				return _sDataType;
			}
			set
			{
				_sDataType=value;
				// The value must not be null, since ToLowerInvariant is called on it.
				if(_sDataType.ToLowerInvariant()=="bool")
				{
					htEnumTexts.Add((int)0,"False");
					htEnumTexts.Add((int)1,"True");
				}
			}
		}
		
		public string sValue;
		public string sDefault;
		public string sFlags;
		public string sComment;
		/// <summary>
		/// Must stay initialised here, before the constructor body runs, because the sDataType
		/// setter writes to it.
		/// </summary>
		public System.Collections.SortedList htEnumTexts=new System.Collections.SortedList();
		public string sTransition;
		public bool bAbortWhenError;
		public bool bJumpLineWhenError;
		public uint uiJumpLine;
		public bool bReadOnly;
		public uint uiStartBit;
		public uint uiEndBit;
		public bool bIsMappable;
		public bool bIsWritable;
		public bool bCompleteAccess;
		public bool bDependsOnSlot;
		public bool bDependsOnSlotGroup;
		public long lParameterId;
		public bool bIsNoDownableParameter;
		public bool bIsSercos3;
		public int iSercosChannel;
		public bool bIsSafetyMapping;
		public IParameter parameter;
		public SDOITEM()
		{
			uiLine=0;
			uiIndex=0;
			usSubIndex=0;
			uiSize=0;
			sName="";
			// This goes through the sDataType setter, so the empty type adds no enum texts.
			sDataType="";
			sValue="";
			sDefault="";
			sFlags="";
			sComment="";
			bAbortWhenError=false;
			bJumpLineWhenError=false;
			uiJumpLine=0;
			bReadOnly=false;
			uiStartBit=0;
			uiEndBit=0;
			bIsMappable=false;
			bIsWritable=false;
			// The default transition is "PS".
			sTransition="PS";
			bCompleteAccess=false;
			bIsSercos3=false;
			iSercosChannel=0;
			lParameterId=0;
			bIsNoDownableParameter=false;
		}
	}
	/// <summary>
	/// Drive parameter identifier made of an S or P kind, a parameter set from 0 to 7 and a number
	/// from 0 to 4095.
	/// </summary>
	public class IDN
	{
		public ushort uiIDN;
		public bool bPParameter;
		public ushort usParamSet;
		public IDN()
		{
			uiIDN = 0;
			usParamSet = 0;
			bPParameter = false;
		}
		/// <summary>
		/// Packed 16-bit form: bit 15 is the P flag, bits 12 to 14 are the parameter set and bits 0
		/// to 11 are the number. For example, P-2-0100 packs to 32768 + 8192 + 100 = 41060.
		/// </summary>
		public ushort Bin 
		{
			get {
				// The masks stop out-of-range fields from spilling into neighbouring bits. A
				// parameter set of 9 is stored as 1.
				return (ushort)(
					((usParamSet & 7) << 12 | (uiIDN & 4095)) | (ushort)(bPParameter ? 32768 : 0));
			}
			set 
			{
				bPParameter = (value & 32768) != 0;
				usParamSet = (ushort)((value & 28672) >> 12);
				uiIDN = (ushort)(value & 4095);
			}
		}
		/// <summary>
		/// Accepts text such as "S-0-0017" or "p.3.12", with '-' or '.' between the parts and the
		/// kind letter in any case. Any other shape or out-of-range part throws FormatException.
		/// </summary>
		public void Parse(string stValue)
		{
			string[] values;
			char[] delimiter = new char[] {'-','.'};
			values = stValue.Split(delimiter);

			// Exactly three parts are required, so a trailing separator or a missing part is
			// rejected.
			if(values.Length == 3)
			{
				if(values[0].ToUpperInvariant() == "P")
				{
					bPParameter = true;
				}
				else if(values[0].ToUpperInvariant() == "S")
				{
					bPParameter = false;
				} 
				else
				{
					throw new FormatException();
				}
				// A failing TryParse sets the field to 0 before the exception, so after a throw
				// the object can be left partly changed.
				if(!ushort.TryParse(values[1], out usParamSet))
				{
					throw new FormatException();
				} 
				else if(usParamSet > 7)
				{
					throw new FormatException();
				}
				if(!ushort.TryParse(values[2], out uiIDN))
				{
					throw new FormatException();
				} 
				else if(uiIDN > 4095)
				{
					throw new FormatException();
				}
			}
				else
			{
				throw new FormatException();
			}
		}
		public override String ToString()
		{
			// Writes the number as four digits with zeros in front, so IDN 17 in set 0 becomes
			// "S-0-0017", and Parse can read the result back.
			return String.Format("{0:S}-{1:D}-{2:D04}",(bPParameter ? "P" : "S"),usParamSet,uiIDN);
		}
	}

	/// <summary>
	/// Parameters for a distributed clock item.
	/// </summary>
	public class DistributedClockItem
	{
		/// <summary>
		/// Corresponds to attribute 'Name' of the element 'DcItem'.
		/// </summary>
		public string stName = string.Empty;

		/// <summary>
		/// Corresponds to attribute 'Description' of the element 'DcItem'.
		/// </summary>
		public string stDescription = string.Empty;

		/// <summary>
		/// Corresponds to attribute 'Dcactive' of the element 'DcItem'. 
		/// </summary>
		public bool bDCEnabled;

		/// <summary>
		/// Corresponds to <c>CycTimeSync0</c> element.
		/// </summary>
		public bool bSync0Enabled;

		/// <summary>
		/// Corresponds to attribute 'Dcsync1' attribute of the element 'DcItem'.
		/// </summary>
		public bool bSync1Enabled;

		/// <summary>
		/// Some device files specify the cycle time as <c>CycleTimeSync0 Factor="1">100000000</c>, 
		/// when <c>Factor</c> is 1 CycleTimeSync0 specified in nanoseconds; 
		/// some device files specify the cycle time as <c>CycleTimeSync0 Factor="1000000">100</c>, 
		/// in this case if we devide the pure value in ns, then it will be "100000000".
		/// So we will add this member to indicate the value
		/// which should NOT be divided by the factor.
		/// </summary>
		public int iCycleTimeSync0Factor = 1;

		/// <summary>
		/// Same as above.
		/// </summary>
		public int iCycleTimeSync1Factor = 1;

		/// <summary>
		/// Corresponds to <c>ShiftTimeSync0</c> element.
		/// </summary>
		public int iShiftTimeSync0Factor = 1;

		/// <summary>
		/// Corresponds to <c>ShiftTimeSync1</c> element.
		/// </summary>
		public int iShiftTimeSync1Factor = 1;

		/// <summary>
		/// Factor for <c>stSync0Factor</c>. If <c>iSync0Factor == 1</c>, <c>stSync0Factor</c> corresponds to ns.
		/// </summary> 
		public int iSync0Factor;

		/// <summary>
		/// Factor for <c>stSync1Factor</c>. If <c>iSync1Factor == 1</c>, <c>stSync1Factor</c> corresponds to ns.
		/// </summary> 
		public int iSync1Factor;

		/// <summary>
		/// Indicates whether the attribute 'Factor' exists in the element <c>CycTimeSync0</c>;
		/// default is 'false' in this case, according to the ESI Specification.
		/// </summary>
		public bool bSync0FactorSpecified;

		/// <summary>
		/// Indicates whether the attribute 'Factor' exists in the element <c>CycTimeSync1</c>;
		/// default is 'false' in this case, according to the ESI Specification.
		/// </summary>
		public bool bSync1FactorSpecified;

		/// <summary>
		/// <c>StSync0Shift</c> must be specified as an absolute value and refers to the rising 
		/// edge of <c>stSync0Cycle</c>.
		/// </summary> 
		public int iShiftTimeSync0;

		/// <summary>
		/// <c>StSync1Shift</c> must be specified as an absolute value and refers to the End Of Frame at the slave.
		/// </summary>
		public int iShiftTimeSync1;

		/// <summary>
		/// Represents the value of attribute 'ControlCycleTimeEEPROM' of the element 
		/// <c>EtherCATInfo.Descriptions.Devices.Device.Dc.OpMode.CycTimeSync0</c>; this value must
		/// be copy to the object 'EtherCATConfigurator.Master' which represents the EtherCAT bus,
		/// because in CoDeSys the control cycle are determined by the bus and it must be uniform. The
		/// synchronization cycle, so called here 'control cycle' as used in the device description files,
		/// can be specified by reference to the control cycle. 
		/// </summary>
		public byte byCyclicUnitControl;

		/// <summary>
		/// Indicates whether the attribute 'Factor' exists for the shift time of sync 0.
		/// </summary>
		public bool bShiftTime0FactorSpecified;

		/// <summary>
		/// Indicates whether the attribute 'Factor' exists for the shift time of sync 1.
		/// </summary>
		public bool bShiftTime1FactorSpecified;

		/// <summary>
		/// Sync manager entries of this clock item, empty by default.
		/// </summary>
		public List<DistributedClockSm> liSm = new List<DistributedClockSm>();
	}

	/// <summary>
	/// Corresponds to the element 'Sm' of the element 'DcItem'
	/// </summary>
	public class DistributedClockSm
	{
		/// <summary>
		/// The number of the sync manager; the value -1 represents an absent sync manager.
		/// </summary>
		public int iNumber = -1;

		/// <summary>
		/// PDO settings for this sync manager, empty by default.
		/// </summary>
		public List<DistributedClockSmPdo> liSmPdo = new List<DistributedClockSmPdo>();
	}

	/// <summary>
	/// Corresponds to the element 'SmPdo' of the element 'Sm'
	/// </summary>
	public class DistributedClockSmPdo
	{
		/// <summary>
		/// Corresponds to attribute 'PdoOsMax' of the element 'SmPdo'.
		/// </summary>
		public int iPdoOsMax;

		/// <summary>
		/// Corresponds to attribute 'PdoOsMin' of the element 'SmPdo'.
		/// </summary>
		public int iPdoOsMin;

		/// <summary>
		/// Corresponds to attribute 'PdoOsFac' of the element 'SmPdo'.
		/// </summary>
		public int iPdoOsFac = -1;

		/// <summary>
		/// Corresponds to attribute 'Pdo' of the element 'SmPdo'.
		/// </summary>
		public int iPdo = -1;
	}

	/// <summary>
	/// Alignment together with receive and transmit PDO counts for a module group. All fields start
	/// at zero.
	/// </summary>
	public class ModulePdoGroup
	{
		public uint uiAlignment;
		public ushort usRxPdo;
		public ushort usTxPdo;
		public ModulePdoGroup()
		{
		}
	}
	
	/// <summary>
	/// One copy instruction: copies uiByteLength bytes from a source instance and offset to a
	/// destination instance and offset.
	/// </summary>
	internal class CopyFSoEData
	{
		public uint uiSrcInstance;
		public uint uiSrcOffset;
		public uint uiDstInstance;
		public uint uiDstOffset;
		public uint uiByteLength;
		public CopyFSoEData()
		{
		}
	}
}
