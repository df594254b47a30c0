/*
 * Reads CIP parameters and parameter groups from lines of EDS text, and writes a parameter back
 * out in EDS form. ParseGroupLine, ParseParamLine and ParseEnumLine each split one line with
 * CIPHelper.SplitLine and fill public fields by field position. The parameter key (for example
 * "Param12") is the shared state behind ParamKey, ParameterInstance and Type: ParseParamLine
 * normalizes it, the ParameterInstance setter rebuilds it, and GetEDSContent writes it as the
 * entry header. Range and data-type helpers derive values from the bit size and the descriptor
 * bits, and the extension methods give the keyword spellings that the key parser accepts.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceEditorCIP
{
	/// <summary>
	/// CIP parameter group
	/// </summary>
	public class CIPParameterGroup
	{
		public string stGroupName = String.Empty;

		private uint uiNoOfMembers;
		public List<uint> MemberList = new List<uint>();

		/// <summary>
		/// Parses the Groups line.
		/// </summary>
		/// <param name="stLine">The st line.</param>
		public bool ParseGroupLine(string stLine)
		{
			// Each token is used by its position: the name, then the member count, then every
			// token after those as a member number. For example, "Motor",2,1,5 gives the name
			// Motor, a count of 2 and members 1 and 5.
			String[] strings = CIPHelper.SplitLine(stLine);
			int cnt = 0;
			NumberStyles number = NumberStyles.None;
			foreach (String str in strings)
			{
				String lower = str.Trim().ToLowerInvariant();
				// Hex detection is done per token, so decimal and "0x" values can be mixed on one
				// line.
				if (lower.StartsWith("0x"))
				{
					number = NumberStyles.HexNumber;
					lower = lower.Replace("0x", "");
				}
				else
				{
					number = NumberStyles.Integer;
				}
				switch (cnt)
				{
					case 0: // GroupName (set)
						// The name is taken from the raw token, not the lowered one, so its case
						// is kept and only the quote characters are removed.
						stGroupName = str.Replace("\"", "");
                        if (String.IsNullOrEmpty(stGroupName))
                        {
                            // A group with no name is rejected at once, before any members are
                            // read.
                            return false;
                        }
						break;
					case 1: // No Of Memebers (no update) 
						uint.TryParse(lower, number, null, out uiNoOfMembers);
						break;
					case 2: // Param Number (add)
						uint uiParam = 0;
						// If a member token fails to parse it is skipped, and a member number that
						// is already in the list is not added a second time.
						if (uint.TryParse(lower, number, null, out uiParam) && !MemberList.Contains(uiParam))
						{
							MemberList.Add(uiParam);
						}
						break;
				}
				// cnt stops at 2, so every token after the count is treated as a member.
				if (cnt != 2)
				{
					cnt++;
				}
			}
			// A named group with no parsable members still counts as a failure.
			return MemberList.Count > 0;
		}
	}

	/// <summary>
	/// CIP parameter
	/// </summary>
	public class CIPParameter
	{
		public string stValue = String.Empty;
		public string stComment = String.Empty;
		public bool bReadOnly;

		public uint uiLine;

		public bool bJumpLineWhenError;

		public bool bAbortWhenError;

		public uint uiJumpLine;

		public uint uiOffset;

		public uint uiBitSize;


		public byte byReserved;

		public byte byLinkPathSize;

		public EPath LinkPath;

		public ushort usDescriptor;

		public ushort usDataType;

		public byte byDataSize;

		public string stUnitString = String.Empty;
		public string stHelpString = String.Empty;
		public string stMinimum = String.Empty;
		public string stMaximum = String.Empty;
		public string stDefault = String.Empty;

		public uint uiScalingMultiplier;
		public uint uiScalingDivider;
		public uint uiScalingBase;
		public int iScalingOffset;

		public uint uiMultiplierLink;
		public uint uiDevisorLink;
		public uint uiBaseLink;
		public uint uiOffsetLink;

		public byte byDecimalPrecision;

		/// <summary>
		/// Minimum from the stMinimum-String as unsigned value
		/// </summary>
		public ulong MinimumUnsignedValue
		{
			get
			{
				return IECParser.ParseULong(stMinimum, 0);
			}
		}

		/// <summary>
		/// Minimum from the stMinimum-String as signed value
		/// </summary>
		public long MinimumSignedValue
		{
			get
			{
				// Defaults to the smallest two's-complement value for the bit size when stMinimum
				// gives no usable value. For example, 8 bits gives -2^7 = -128. With a bit size of
				// 0 the default stays 0.
				long lDefaultMinimum = 0;
				if (this.uiBitSize > 0)
				{
					// see specification v3-0: C-2.2.3.1 Minimum value
					lDefaultMinimum = (long)(-Math.Pow(2, this.uiBitSize - 1.0));
				}
				return IECParser.ParseLong(stMinimum, lDefaultMinimum);
			}
		}

		/// <summary>
		/// Maximum from the stMaximum-String as unsigned value
		/// </summary>
		public ulong MaximumUnsignedValue
		{
			get
			{
				ulong ulDefaultMaximum = 0;
				if (this.uiBitSize > 0)
				{
					// Sizes of 64 bits and more return ulong.MaxValue directly instead of using
					// the double power. For example, 8 bits gives 2^8 - 1 = 255.
					ulDefaultMaximum = this.uiBitSize >= 64 ? ulong.MaxValue : (ulong)(Math.Pow(2, this.uiBitSize) - 1);
				}
				return IECParser.ParseULong(stMaximum, ulDefaultMaximum);
			}
		}

		/// <summary>
		/// Maximum from the stMaximum-String as signed value
		/// </summary>
		public long MaximumSignedValue
		{
			get
			{
				long lDefaultMaximum = 0;
				if (this.uiBitSize > 0)
				{
					// For example, 16 bits gives 2^15 - 1 = 32767. Sizes of 64 bits and more use
					// long.MaxValue.
					lDefaultMaximum = this.uiBitSize >= 64 ? long.MaxValue : (long)(Math.Pow(2, this.uiBitSize - 1.0) - 1);
				}

                return IECParser.ParseLong(stMaximum, lDefaultMaximum);
			}
		}

		/// <summary>
		/// Default from the stDefault-String as unsigned value
		/// </summary>
		public ulong DefaultUnsignedValue
		{
			get
			{
				return IECParser.ParseULong(stDefault, 0);
			}
		}

		/// <summary>
		/// Default from the stDefault-String as signed value
		/// </summary>
		public long DefaultSignedValue
		{
			get
			{
				return IECParser.ParseLong(stDefault, 0L);
			}
		}

		/// <summary>
		/// Gets the datatype as enum
		/// </summary>
		public CIPDataType Datatype
		{
			set
			{
				usDataType = (ushort)value;
				// Setting the type keeps the three fields consistent: the data size is the bit
				// size rounded up to whole bytes. For example, 12 bits gives (12 + 7) / 8 = 2
				// bytes, and 1 bit gives 1 byte.
				uiBitSize = (uint)value.GetBitSize();
                byDataSize = (byte)((uiBitSize + 7) / 8);
			}
			get { return (CIPDataType)usDataType; }
		}

        public void GenericParameter()
        {
			// Sets up a one-byte unsigned placeholder with a fixed packed link path. Unlike the
			// overloads, this one also fills the path segments.
			stParameterName = "Generic Parameter";
			this.Datatype = CIPDataType.USINT;
			stDefault = "0";
			stValue = "0";
			IsGenericParameter = true;
			LinkPath = new EPath(EPath.EPathType.PACKED);
			LinkPath.SetEPath("20 01 24 01 30 01", true);
        }

		/// <summary>
		/// The link path is created empty here, with no segments set.
		/// </summary>
		public void GenericParameter(string stParameterName, CIPDataType DataType)
		{
			this.stParameterName = stParameterName;
			this.Datatype = DataType;
			stDefault = "0";
			stValue = "0";
			IsGenericParameter = true;
			LinkPath = new EPath(EPath.EPathType.PACKED);
		}

		public void GenericParameter(string parameterName, CIPDataType dataType, uint bitSize)
		{
			this.GenericParameter(parameterName, dataType);
			// Runs after the base overload because the Datatype setter there overwrites uiBitSize.
			// This overload then replaces the type's natural size with the size that was passed
			// in.
			this.uiBitSize = bitSize;
		}

		/// <summary>
		/// Tagged as generic parameter.
		/// </summary>
		public bool IsGenericParameter { get; set; }

		/// <summary>
		/// Writes the entry as its key, e.g. "ProxyParamN =", followed by twelve field lines. Each line gets a "$"
		/// trailing comment, padded to column 24 so the comments line up.
		/// </summary>
		public void GetEDSContent(System.Text.StringBuilder builder)
		{
			// If the key does not parse, Type falls back to Param and ParameterInstance is null,
			// so the header becomes "Param = ".
			builder.AppendLine(String.Format("{0}{1} = ", Type.ToKeyWord(), ParameterInstance));

			List<string> lineContents = new List<string>();
			// The reserved field is always written as a literal 0; byReserved is not used here.
			lineContents.Add(String.Format("{0}{1}{2}", 0, ",", ""));

			// The link path is written only when there is both a path object and a non-zero size.
			// Otherwise the slot is left as two empty fields.
			if (LinkPath != null && byLinkPathSize > 0)
			{
				lineContents.Add(String.Format("{0}{1}{2}{3}", byLinkPathSize, ",", LinkPath, ","));
			}
			else
			{
				lineContents.Add(String.Format("{0}{1}{2}", ",", ",", ""));
			}

			// The descriptor is written as four hex digits and the data type as two, each with a
			// 0x prefix.
			lineContents.Add(String.Format("{0}{1}{2}{3}", "0x", usDescriptor.ToString("X4"), ",", ""));
			lineContents.Add(String.Format("{0}{1}{2}{3}", "0x", usDataType.ToString("X2"), ",", ""));
			lineContents.Add(String.Format("{0}{1}{2}", byDataSize, ",", ""));
			lineContents.Add(String.Format("{0}{1}{2}{3}", "\"", stParameterName, "\"", ","));
			lineContents.Add(String.Format("{0}{1}{2}{3}", "\"", stUnitString, "\"", ","));
			lineContents.Add(String.Format("{0}{1}{2}{3}", "\"", stHelpString, "\"", ","));
			lineContents.Add(String.Format("{0}{1}{2}{3}{4}{5}", stMinimum, ",", stMaximum, ",", stDefault, ","));

			// The scaling and link fields are written only when their descriptor bits are set.
			// Otherwise four empty fields keep the later positions aligned.
			if (SupportScaling)
			{
				lineContents.Add(String.Format("{0}{1}{2}{3}{4}{5}{6}{7}",
					 uiScalingMultiplier, ",",
					 uiScalingDivider, ",",
					 uiScalingBase, ",",
					 iScalingOffset, ","));
			}
			else
			{
				lineContents.Add(String.Format("{0}{1}{2}{3}", ",", ",", ",", ","));
			}

			if (SupportScalingLinks)
			{
				lineContents.Add(String.Format("{0}{1}{2}{3}{4}{5}{6}{7}",
					uiMultiplierLink, ",",
					uiDevisorLink, ",",
					uiBaseLink, ",",
					uiOffsetLink, ","));
			}
			else
			{
				lineContents.Add(String.Format("{0}{1}{2}{3}", ",", ",", ",", ","));
			}

			// A precision of 0 is left out, so the entry simply ends with ";".
			if (byDecimalPrecision != 0)
			{
				lineContents.Add(String.Format("{0}{1}", byDecimalPrecision, ";"));
			}
			else
			{
				lineContents.Add(";");
			}

			// Each of the twelve lines has its own comment, so every line is padded to 24
			// characters. A longer line is not cut, and its comment follows straight after it.
			for (int i = 0; i < lineContents.Count; i++)
			{
				String comment = String.Empty;
				switch (i)
				{
					case 0:
						comment = "$ reserved, shall equal 0";
						break;
					case 1:
						comment = "$ Link Path Size, Link Path";
						break;
					case 2:
						comment = "$ Descriptor";
						break;
					case 3:
						comment = "$ Data Type";
						break;
					case 4:
						comment = "$ Data Size in bytes";
						break;
					case 5:
						comment = "$ name";
						break;
					case 6:
						comment = "$ units";
						break;
					case 7:
						comment = "$ help string";
						break;
					case 8:
						comment = "$ min, max, default data values";
						break;
					case 9:
						comment = "$ mult, div, base, offset scaling";
						break;
					case 10:
						comment = "$ mult, div, base, offset links";
						break;
					case 11:
						comment = "$ decimal places";
						break;
				}
				if (!String.IsNullOrEmpty(comment))
				{
					lineContents[i] = lineContents[i].PadRight(24);
				}
				builder.Append(lineContents[i]);
				builder.AppendLine(comment);
			}
		}

		/// <summary>
		/// Copies the runtime state that is not read from EDS (key, value, error handling, name,
		/// offset, bit size) and then the EDS-loaded data. The result is a full copy of the
		/// parameter.
		/// </summary>
		public void Clone(CIPParameter original)
		{
            // properties not loaded from EDS
            _ParamKey = original._ParamKey;
            bReadOnly = original.bReadOnly;
            uiLine = original.uiLine;
            bJumpLineWhenError = original.bJumpLineWhenError;
            bAbortWhenError = original.bAbortWhenError;
            uiJumpLine = original.uiJumpLine;
            stValue = original.stValue;
            stComment = original.stComment;
            IsGenericParameter = original.IsGenericParameter;

            this.stParameterName = original.stParameterName; // last name of parameter
            this.uiOffset = original.uiOffset; // offset in instance
            this.uiBitSize = original.uiBitSize; // bitsize in instance

            CloneOnlyEDSData(original);
        }

        public void CloneOnlyEDSData(CIPParameter original)
        {
			this.byReserved = original.byReserved;
            this.byLinkPathSize = original.byLinkPathSize;

            // The link path is copied into a new packed EPath. When the source has no path, this
            // object's own LinkPath is left as it was.
            if (original.LinkPath != null)
            {
				this.LinkPath = new EPath(EPath.EPathType.PACKED);
                this.LinkPath.Clone(original.LinkPath);
            }

            this.usDescriptor = original.usDescriptor;
            this.usDataType = original.usDataType;
            this.byDataSize = original.byDataSize;

            this.stUnitString = original.stUnitString;
            this.stHelpString = original.stHelpString;
            this.stMinimum = original.stMinimum;
            this.stMaximum = original.stMaximum;
            this.stDefault = original.stDefault;

            this.uiScalingMultiplier = original.uiScalingMultiplier;
            this.uiScalingDivider = original.uiScalingDivider;
            this.uiScalingBase = original.uiScalingBase;
			this.iScalingOffset = original.iScalingOffset;

            this.uiMultiplierLink = original.uiMultiplierLink;
            this.uiDevisorLink = original.uiDevisorLink;
            this.uiBaseLink = original.uiBaseLink;
            this.uiOffsetLink = original.uiOffsetLink;

            this.byDecimalPrecision = original.byDecimalPrecision;

            // The enum list is assigned by reference, so both parameters share one list. Later
            // changes to it show up in both.
            this.enumtypelist = original.enumtypelist;
			this.usDataType = original.usDataType;
        }

		public List<EnumType> enumtypelist = new List<EnumType>();

		public string stParameterName = String.Empty;

		public void ParseEnumLine(string stLine)
		{
			// Tokens are read in pairs of value and label. A value may be decimal or "0x" hex; if
			// it fails to parse, the value becomes 0 but the label is still added.
			String[] stringlist = CIPHelper.SplitLine(stLine);

			if (stringlist.Length != 0)
			{
				for (int i = 0; i < stringlist.Length; i += 2)
				{
					EnumType enumType = new EnumType();

					NumberStyles style = NumberStyles.Number;
					if (stringlist[i].StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
					{
						style = NumberStyles.HexNumber;
						stringlist[i] = stringlist[i].Substring(2);
					}

					UInt16.TryParse(stringlist[i], style, null, out enumType.usEnumValue);
					enumType.stEnumString = stringlist[i + 1].Replace("\"", "").Trim();
					enumtypelist.Add(enumType);
				}
			}
		}

		public bool ParseParamLine(string stKey, string stLine)
		{
			String[] stringlist = CIPHelper.SplitLine(stLine);

			int theCurrentIndex = 0;

			NumberStyles style = NumberStyles.None;

			// The key is normalized first. If it is not Param, ProxyParam or ProxiedParam followed
			// by a number, the method returns false and no field is changed.
			stKey = _ParamKey = NormalizeParamKey(stKey);
			if (string.IsNullOrEmpty(_ParamKey))
			{
				return false;
			}

			// Every field keeps its own position, from 0 to 20, and any tokens after position 20
			// are ignored. A numeric field that fails to parse is set to 0 by TryParse.
			foreach (String orgVal in stringlist)
			{
				String stVal = orgVal;
				String stTrimmedLowerVal = orgVal.Trim().ToLowerInvariant();
				if (stTrimmedLowerVal.StartsWith("0x"))
				{
					style = NumberStyles.HexNumber;
					stTrimmedLowerVal = stTrimmedLowerVal.Substring(2);
				}
				else
				{
					style = NumberStyles.Integer;
				}

				switch (theCurrentIndex)
				{
					case 0:
						Byte.TryParse(stTrimmedLowerVal, style, null, out byReserved);
						break;
					case 1:
						Byte.TryParse(stTrimmedLowerVal, style, null, out byLinkPathSize);
						break;
					case 2:
						// The link path is rebuilt from the quoted token whether or not
						// byLinkPathSize is zero.
						LinkPath = new EPath();
						LinkPath.SetEPath(orgVal.Replace("\"", ""), true);
						break;
					case 3:
						UInt16.TryParse(stTrimmedLowerVal, style, null, out usDescriptor);
						break;
					case 4:
						UInt16.TryParse(stTrimmedLowerVal, style, null, out usDataType);
						break;
					case 5:
						Byte.TryParse(stTrimmedLowerVal, style, null, out byDataSize);
						break;
					case 6:
						stParameterName = orgVal.Replace("\"", "");
						break;
					case 7:
						stUnitString = orgVal.Replace("\"", "");
						break;
					case 8:
						stHelpString = orgVal.Replace("\"", "");
						break;
					case 9:
						// Minimum, maximum and default are converted using usDataType, which was
						// read earlier on the same line at position 4. This only works because the
						// type comes first in the field order.
						stMinimum = EdsParser.ConvertToIEC(stVal, (CIPDataType)usDataType);
						break;
					case 10:
						stMaximum = EdsParser.ConvertToIEC(stVal, (CIPDataType)usDataType);
						break;
					case 11:
						stDefault = EdsParser.ConvertToIEC(stVal, (CIPDataType)usDataType);
						break;
					case 12:
						UInt32.TryParse(stTrimmedLowerVal, style, null, out uiScalingMultiplier);
						break;
					case 13:
						UInt32.TryParse(stTrimmedLowerVal, style, null, out uiScalingDivider);
						break;
					case 14:
						UInt32.TryParse(stTrimmedLowerVal, style, null, out uiScalingBase);
						break;
					case 15:
						Int32.TryParse(stTrimmedLowerVal, style, null, out iScalingOffset);
						break;
					case 16:
						UInt32.TryParse(stTrimmedLowerVal, style, null, out uiMultiplierLink);
						break;
					case 17:
						UInt32.TryParse(stTrimmedLowerVal, style, null, out uiDevisorLink);
						break;
					case 18:
						UInt32.TryParse(stTrimmedLowerVal, style, null, out uiBaseLink);
						break;
					case 19:
						UInt32.TryParse(stTrimmedLowerVal, style, null, out uiOffsetLink);
						break;

					case 20:
						Byte.TryParse(stTrimmedLowerVal, style, null, out byDecimalPrecision);
						break;
				}
				theCurrentIndex++;
			}
			// Once the key is valid, any non-empty line counts as success, even if some fields
			// failed to parse.
			if (stringlist.Length != 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public DataType GetDataTypeInfo()
		{
			CIPDataType shortDSCypeName;
			try
			{
				shortDSCypeName = (CIPDataType)usDataType;
			}
			catch
			{
				shortDSCypeName = CIPDataType.NONE;
			}

			DataType dataTypeInfo;

			// Only the bit position within a byte is kept. For example, uiOffset 13 with a bit
			// size of 3 gives offset 5 and a bit range of 5 to 7.
			byte offset = (byte)(uiOffset % 8);
			// Bool types and sizes that are not whole bytes are described by a bit range.
			// Whole-byte sizes are described by byDataSize.
			if (shortDSCypeName.GetTypeClass() == _3S.ElreVia.Core.LanguageModel.TypeClass.Bool)
            {
				dataTypeInfo = new DataType((CIPDataType)usDataType, offset, (offset + (int)uiBitSize) - 1);
			}
			else if (uiBitSize % 8 == 0)
			{
				dataTypeInfo = new DataType((CIPDataType)usDataType, byDataSize);
			}
			else
			{
				dataTypeInfo = new DataType((CIPDataType)usDataType, offset, (offset + (int)uiBitSize) - 1);
			}
			return dataTypeInfo;
		}

		#region DataTypeFlags
		/// <summary>
		/// Each flag property tests one bit of usDescriptor, given in the comment beside it.
		/// GetEDSContent uses the scaling and scaling-link flags to decide which fields to write.
		/// </summary>
		public bool SupportSettablePath // 0x01
		{
			get
			{
				if ((usDescriptor & 0x01) == 0)
				{
					return false;
				}
				return true;
			}
		}

		public bool SupportEnums // 0x02
		{
			get
			{
				if ((usDescriptor & 0x02) == 0)
				{
					return false;
				}
				return true;
			}
		}
		
		public bool SupportScaling // 0x04
		{
			get
			{
				if ((usDescriptor & 0x04) == 0)
				{
					return false;
				}
				return true;
			}
		}
		
		public bool SupportScalingLinks // 0x08
		{
			get
			{
				if ((usDescriptor & 0x08) == 0)
				{
					return false;
				}
				return true;
			}
		}
		
		public bool IsReadonly // 0x10
		{
			get
			{
				if ((usDescriptor & 0x10) == 0)
				{
					return false;
				}
				return true;
			}
		}

		public bool IsMonitor  // 0x20
		{
			get
			{
				if ((usDescriptor & 0x20) == 0)
				{
					return false;
				}
				return true;
			}
		}

		public bool SupportExtendedScaling // 0x0040
		{
			get
			{
				if ((usDescriptor & 0x40) == 0)
				{
					return false;
				}
				return true;
			}
		}

		public bool SupportNonConsecutiveEnums // 0x0080
		{
			get
			{
				if ((usDescriptor & 0x80) == 0)
				{
					return false;
				}
				return true;
			}
		}

		public bool AllowEnumersAndValues // 0x0100
		{
			get
			{
				if ((usDescriptor & 0x100) == 0)
				{
					return false;
				}
				return true;
			}
		}
		#endregion

		#region EDS keys (ParamKeyVal)
		private string _ParamKey;
		public string ParamKey
		{
			get { return _ParamKey; }
		}

		/// <summary>
		/// The instance number is read from _ParamKey each time it is needed. It is null when the
		/// key does not parse.
		/// </summary>
		public uint? ParameterInstance
		{
			get
			{
				uint? value = null;
				uint instance;
				ParameterType paramType;
				if (TryParseParameterKey(_ParamKey, out instance, out paramType))
				{
					value = instance;
				}
				return value;
			}
			set
			{
				if (value != null)
				{
					// The current Type is kept and only the number changes. For example,
					// ProxyParam3 set to 7 becomes ProxyParam7, and an empty key gets the Param
					// keyword.
					_ParamKey = string.Format("{0}{1}", Type.ToKeyWord(), value);
				}
				else
				{
					_ParamKey = String.Empty;
				}
			}
		}

		public ParameterType Type
		{
			get
			{
				uint instance;
				ParameterType paramType;
				if (TryParseParameterKey(_ParamKey, out instance, out paramType))
				{
					return paramType;
				}
				// A missing or unparsable key is reported as Param.
				return ParameterType.Param;
			}
		}

		public static bool TryParseParameterKey(string stKey, out uint Instance, out ParameterType Type)
		{
			bool success = false;
			Instance = 0;
			Type = ParameterType.Param;

			if (!string.IsNullOrEmpty(stKey))
			{
				// Matching ignores case and surrounding whitespace. "param" is checked first, and
				// it does not match keys that begin with "proxy".
				stKey = stKey.Trim().ToLowerInvariant();
				if (stKey.StartsWith("param", StringComparison.InvariantCulture))
				{
					// The number is whatever remains after the prefix is removed. For example,
					// "PARAM012" gives instance 12.
					if (uint.TryParse(stKey.Replace("param", string.Empty), out Instance))
					{
						success = true;
						Type = ParameterType.Param;
					}
				}
				else if (stKey.StartsWith("proxyparam", StringComparison.InvariantCulture))
				{
					if (uint.TryParse(stKey.Replace("proxyparam", string.Empty), out Instance))
					{
						success = true;
						Type = ParameterType.ProxyParam;
					}
				}
				else if (stKey.StartsWith("proxiedparam", StringComparison.InvariantCulture))
				{
					if (uint.TryParse(stKey.Replace("proxiedparam", string.Empty), out Instance))
					{
						success = true;
						Type = ParameterType.ProxiedParam;
					}
				}
			}
			return success;
		}

		/// <summary>
		/// Rebuilds the key in its standard spelling. For example, " param012 " becomes "Param12",
		/// and an unrecognized key becomes an empty string.
		/// </summary>
		private static string NormalizeParamKey(string stKey)
		{
			uint instance;
			ParameterType paramType;
			string normalizedKey = string.Empty;

			if (CIPParameter.TryParseParameterKey(stKey, out instance, out paramType))
			{
				normalizedKey = string.Format("{0}{1}", paramType.ToKeyWord(), instance);
			}
			return normalizedKey;
		} 
		#endregion
	}

	#region Extensions of Enums
	public static class ParameterTypeExtensions
	{
		/// <summary>
		/// These spellings match the prefixes that TryParseParameterKey accepts, so a key built
		/// here can be parsed back. A value outside the three known types throws.
		/// </summary>
		public static string ToKeyWord(this ParameterType me)
		{
			switch (me)
			{
				case ParameterType.Param:
					return "Param";
				case ParameterType.ProxyParam:
					return "ProxyParam";
				case ParameterType.ProxiedParam:
					return "ProxiedParam";
			}
			throw new Exception(string.Format("Unknown Param Type! Check implementation of {0}.", typeof(ParameterTypeExtensions).Name));
		}
	}

	public static class AssemblyTypeExtensions
	{
		/// <summary>
		/// Maps each of the three assembly types to its keyword. Any other value throws.
		/// </summary>
		public static string ToKeyWord(this AssemblyType me)
		{
			switch (me)
			{
				case AssemblyType.Assem:
					return "Assem";
				case AssemblyType.ProxyAssem:
					return "ProxyAssem";
				case AssemblyType.ProxiedAssem:
					return "ProxiedAssem";
			}
			throw new Exception(string.Format("Unknown Assem Type! Check implementation of {0}.", typeof(AssemblyTypeExtensions).Name));
		}
	} 
	#endregion
}
