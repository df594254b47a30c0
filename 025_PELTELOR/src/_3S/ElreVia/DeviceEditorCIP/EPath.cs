/*
 * Parses, stores and prints a path made of CIP-style segments. Each segment is a header byte,
 * split into a 3-bit type and a 5-bit format, plus the bytes that follow it, which are kept as hex
 * strings. SetEPath reads either a space-separated hex string or a bracketed "16#" list and works
 * out each segment's byte count from its header. ToString and GetIECArray write the list back out
 * in those two text forms. Segments can also be built from CIPObjects, added one logical value at
 * a time or merged from another path, and GetCIPObjects reads class, instance and attribute groups
 * back out. The padded or packed mode decides whether zero filler bytes are expected and written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace _3S.ElreVia.DeviceEditorCIP
{
    public class EPath
    {
        /// <summary>
        /// eType holds the top 3 bits of the header byte and byFormat the low 5 bits. astSegment
        /// holds every byte after the header, including any zero filler byte, as hex text.
        /// </summary>
        public struct CIPSegment
        {
            public CIPSegmentType eType;
            public byte byFormat;
            public string[] astSegment;
        }

        public enum EPathType
        {
	        PADDED,
	        PACKED
        } ;

        public enum CIPSegmentType : byte
        {
            PORT_SEGMENT = 0x0,
            LOGICAL_SEGMENT = 0x1,
            NETWORK_SEGMENT = 0x2,
            SYMBOLIC_SEGMENT = 0x3,
            DATA_SEGMENT = 0x4,
            CONSTRUCTED_DATATYPE = 0x5,
            ELEMENTARY_DATATYPE = 0x6
        } ;

        public enum LogicalSegmentType : byte
        {
	       CLASS = 0x0,
	       INSTANCE = 0x1,
	       CONNECTIONPOINT = 0x3,
	       ATTRIBUTE = 0x4
        } ;

        /// <summary>
        /// Stays null until something assigns it. Length, ToString, GetIECArray and IsZero treat
        /// null the same as an empty list.
        /// </summary>
        public List<CIPSegment> Segments;

        /// <summary>
        /// The parameterless constructor leaves this as packed; Clone copies it from another path.
        /// </summary>
        private EPathType ePathType = EPathType.PACKED;

        #region Construction
        public EPath(){
        }
        public EPath(EPathType ePathType){
            this.ePathType = ePathType;
        }
        #endregion

        /// <summary>
        /// Counts one header byte per segment plus every stored data byte, filler bytes included.
        /// For example, segments "20 04" and "24 01" give 2 + 2 = 4.
        /// </summary>
        public uint Length
	    {
            get
            {
                uint ulLength = 0;
                if (Segments == null || Segments.Count == 0)
                {
                    return 0;
                }
                else
                {
                    ulLength = (uint)Segments.Count;
                    foreach (CIPSegment sSegment in Segments)
                    {
                        ulLength += (uint)sSegment.astSegment.Length;
                    }
                    return ulLength;
                }
            }
        }

        public bool bIsPadded
        {
		    get
            {
                return (ePathType == EPathType.PADDED);
            }
        }

        /// <summary>
        /// Builds the new list locally and assigns Segments only at the end, so any false return
        /// leaves the previous path in place. An exception, such as reading a length byte past the
        /// end of the input, is caught and also yields false.
        /// </summary>
        public bool SetEPath(string stLine, bool bPacked)
        {
	        int iIndex = 0;
	        List<CIPSegment> newSegments = new List<CIPSegment>();
            List<string> values = new List<string>();

	        try
	        {
                CIPSegment sSegment;
                stLine = stLine.Trim();

                // In the bracketed form the input needs at least two comma-separated items. A
                // "16#" item keeps its hex digits as written, and any other item is read as a
                // decimal byte and turned into hex. A non-numeric or out-of-range item becomes 0,
                // because TryParse leaves res at 0 on failure. For example, "[16#20, 4]" becomes
                // "20" and "4".
                if (stLine.StartsWith("[") && stLine.EndsWith("]"))
                {
                    stLine = stLine.TrimStart('[').TrimEnd(']');
                    values = new List<string>(stLine.Split(','));
                    if (values.Count > 1)
                    {
                        for (int i = 0; i < values.Count; i++)
                        {
                            values[i] = values[i].Trim();
                            if (values[i].StartsWith("16#")) {
                                values[i] = values[i].Remove(0, 3).TrimStart();
                            }
                            else
                            {
                                byte res = 0;
                                byte.TryParse(values[i], out res);
                                values[i] = res.ToString("x");
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // In the space-separated form each token must be one or two hex digits, and a
                    // single digit gets a leading zero. Any other token makes the whole parse
                    // fail; a three-character token like "020" is rejected by the length check
                    // even though it parses.
                    foreach (string item in stLine.Split(' '))
                    {
                        if (item != "")
                        {
                            byte thisByte = 0;
                            if (byte.TryParse(item, System.Globalization.NumberStyles.AllowHexSpecifier, null, out thisByte))
                            {
                                if(item.Length == 2){
                                    values.Add(item);
                                }
                                else if(item.Length == 1){
                                    values.Add("0"+item);
                                }
                                else{
                                    return false;
                                }
                            }
                            else
                                return false;
                        }
                    }
                }

                if (values.Count == 0)
                {
                    return false;
                }

                List<string> segmentBytes = new List<string>();

                // iByte always points at a header byte. Each case consumes the bytes that follow
                // and sets iByte to the last one consumed, so the loop increment lands on the next
                // header.
                for (int iByte = 0; iByte < values.Count; iByte++)
		        {
			        byte byteOut = byte.Parse(values[iByte], System.Globalization.NumberStyles.AllowHexSpecifier);
                    sSegment = new CIPSegment();
			        byte byFormat = 0;
			        byte byLength = 0;
			        segmentBytes.Clear();

			        // For example, 0x20 is 001 00000, giving type 1 (logical) and format 0. A
			        // top-bits value of 7 has no enum member and is rejected.
			        byFormat = (byte)((byteOut & 0xE0) >> 5);

                    if (Enum.IsDefined(typeof(CIPSegmentType), byFormat))
			        {
				        sSegment.eType = (CIPSegmentType)byFormat;
			        }
                    else
				        return false;

			        sSegment.byFormat = (byte)(byteOut & 0x1F);

			        switch (sSegment.eType)
			        {
			        // Port segment: if format bit 0x10 is set, the next byte is a length, and the
			        // data is that byte plus that many bytes; otherwise the data is 1 byte. A low
			        // nibble of 0xF adds 2 more bytes. If header plus data is odd, a zero byte
			        // must follow. For example, header 0x12 followed by 03 gives 4 data bytes, a
			        // total of 5, so one zero filler byte is required.
			        case CIPSegmentType.PORT_SEGMENT:
				        if ((sSegment.byFormat & 0x10) != 0)
				        {
					        byLength = byte.Parse(values[(int)iByte+1], System.Globalization.NumberStyles.AllowHexSpecifier); //convert HEX to decimal
					        byLength++;
				        }
				        else
				        {
					        byLength = 1;
				        }
                        if ((sSegment.byFormat & 0xF) == 0xF)
				        {
					        byLength += 2;
				        }
				        for (iIndex = (int)(iByte + 1); iIndex < iByte + 1 + byLength; iIndex++)
				        {
                            if (values.Count == 0 || iIndex > values.Count - 1) return false;
					        segmentBytes.Add(values[iIndex]);
				        }
				        iByte = (iIndex - 1);
				        if (((int)byLength + 1) % 2 != 0)
				        {
                            if (byte.Parse(values[iByte += 1]) == 0)
                                segmentBytes.Add("00");
                            else
                                return false;
				        }
				        sSegment.astSegment = segmentBytes.ToArray();
				        break;
			        // Logical segment: bits 2–4 give the logical type, and bits 0–1 give a size
			        // code that maps 0, 1 and 2 to 1, 2 and 4 bytes; code 3 fails. Type 5 needs
			        // size code 0 and a next byte of 0x04, and then takes 9 bytes. Type 6 must use
			        // size code 0 and takes 1 byte.
			        case CIPSegmentType.LOGICAL_SEGMENT:
				        byte byType = (byte)((sSegment.byFormat & (0x07 << 2)) >> 2);
				        byLength = (byte)(sSegment.byFormat & 0x3);

				        if (byType == 0x5)//special
				        {
					        if (byLength == 0)
					        {
						        if (byte.Parse(values[(int)iByte+1], System.Globalization.NumberStyles.AllowHexSpecifier) == 0x4) //convert HEX
						        {
							        byLength = 9;
						        }
						        else
							        return false;
					        }
					        else
						        return false;
				        }
				        else if (byType == 6)
				        {
					        if (byLength == 0)
					        {
						        byLength = 1;
					        }
					        else
						        return false;
				        }
				        else
				        {
					        switch (byLength)
					        {
					        case 0:
						        byLength = 1;
						        break;
					        case 1:
						        byLength = 2;
						        break;
					        case 2:
						        byLength = 4;
						        break;
					        default:
						        return false;//Error
					        }
				        }

                        // In padded mode, a 2- or 4-byte value makes the total odd, so a zero byte
                        // sits between the header and the value. It is stored first in astSegment;
                        // for example, padded "25 00 01 00" stores "00", "01", "00".
                        if (bIsPadded && ((int)byLength + 1) % 2 != 0)
				        {
                            if (byte.Parse(values[iByte += 1]) == 0)
                                segmentBytes.Add("00");
                            else
                                return false;
				        }

				        for (iIndex = (int)(iByte + 1); iIndex < iByte + 1 + byLength; iIndex++)
				        {
                            if (values.Count == 0 || iIndex > values.Count - 1) return false;
					        segmentBytes.Add(values[iIndex]);
				        }
				        iByte = (iIndex - 1);

				        sSegment.astSegment = segmentBytes.ToArray();
				        break;
			        // Network segment: if flag 0x10 is clear, the data is 1 byte. Otherwise the
			        // next byte counts 2-byte words, and the data is that byte plus twice the
			        // count; for example, "50 02" gives 2*2+1 = 5 bytes.
			        case CIPSegmentType.NETWORK_SEGMENT:
				        if ((byte)(sSegment.byFormat & 0x10) == 0)
				        {
					        byLength = 1;
				        }
				        else
				        {
					        byLength = byte.Parse(values[(int)iByte + 1], System.Globalization.NumberStyles.AllowHexSpecifier); //convert HEX
					        byLength *= 2;
					        byLength++;
				        }
				        for (iIndex = (int)(iByte + 1); iIndex < iByte + 1 + byLength; iIndex++)
				        {
                            if (values.Count == 0 || iIndex > values.Count - 1) return false;
					        segmentBytes.Add(values[iIndex]);
				        }
                        iByte = (iIndex - 1);
				        sSegment.astSegment = segmentBytes.ToArray();
				        break;
			        // Symbolic segment: a nonzero format is itself the number of bytes that
			        // follow, so 0x63 takes 3 bytes. Format 0 means the next byte's top bits
			        // choose a multiplier (1 gives ×2, 2 gives ×3). Type 6 maps its size 6, 7 or 8
			        // to 1, 2 or 4 bytes, and that byte itself is then counted too. No filler byte
			        // is checked here.
			        case CIPSegmentType.SYMBOLIC_SEGMENT:
				        if (sSegment.byFormat == 0)
				        {
					        // This byte is parsed as hex, like the other places
					        // that read a length.
					        byte byTemp = byte.Parse(values[(int)iByte + 1], System.Globalization.NumberStyles.AllowHexSpecifier);
					        byte byType2 = (byte)((byTemp & 0xE0) >> 5);
					        byLength = (byte)(byTemp & 0x1F);

					        if (byType2 == 0x1)
					        {
						        byLength *= 2;
					        }
					        else if (byType2 == 0x2)
					        {
						        byLength *= 3;
					        }
					        else if (byType2 == 0x6)
					        {
						        if (byLength == 6)
						        {
							        byLength = 1;
						        }
						        else if (byLength == 7)
						        {
							        byLength = 2;
						        }
						        else if (byLength == 8)
						        {
							        byLength = 4;
						        }
						        else
							        return false;
					        }
					        else
						        return false;
					        byLength++;
				        }
				        else
				        {
					        byLength = sSegment.byFormat;
				        }

				        for (iIndex = (int)(iByte + 1); iIndex < iByte + 1 + byLength; iIndex++)
				        {
                            if (values.Count == 0 || iIndex > values.Count - 1) return false;
					        segmentBytes.Add(values[iIndex]);
				        }
				        iByte = (iIndex - 1);

				        sSegment.astSegment = segmentBytes.ToArray();
				        break;
			        // Data segment: the next byte is a length. Format 0 counts words, so the
			        // length is doubled; format 0x11 counts bytes. The length byte is then added.
			        // For example, "80 02" takes 5 bytes, and "91 03" takes 4 bytes plus one zero
			        // filler byte, because 1 + 4 is odd.
			        case CIPSegmentType.DATA_SEGMENT:
				        bool bExtent = false;
				        byLength = byte.Parse(values[(int)iByte + 1], System.Globalization.NumberStyles.AllowHexSpecifier); //convert HEX
				        if (sSegment.byFormat == 0) //simple
				        {
					        byLength *= 2;
				        }
                        else if (sSegment.byFormat == 0x11)
				        {
					        bExtent = true;
				        }
				        else
					        return false;

				        byLength++;

                        for (iIndex = (int)(iByte + 1); iIndex < iByte + 1 + byLength; iIndex++)
				        {
                            if (values.Count == 0 || iIndex > values.Count - 1) return false;
					        segmentBytes.Add(values[iIndex]);
				        }
                        iByte = (iIndex - 1);

                        // Only the byte-counted form gets a filler byte, since the word-counted
                        // form always gives an even total.
                        if (bExtent && sSegment.byFormat == 0x11)
				        {
					        if (((int)byLength + 1) % 2 != 0)
					        {
                                if (byte.Parse(values[iByte += 1])!=0)
							        return false;
						        segmentBytes.Add("00");
					        }
				        }
				        sSegment.astSegment = segmentBytes.ToArray();

				        break;
			        // Datatype segments are not decoded, so an input containing one is refused as
			        // a whole.
			        case CIPSegmentType.CONSTRUCTED_DATATYPE:
				        return false;
			        case CIPSegmentType.ELEMENTARY_DATATYPE:
				        return false;
			        default:
				        return false;//Error
			        }
		
			        newSegments.Add(sSegment);
		        }
            }
	        catch
	        {
		        return false;
	        }

	        Segments = newSegments;
            ePathType = bIsPadded ? EPathType.PADDED : EPathType.PACKED;

	        return true;
        }

        /// <summary>
        /// Replaces Segments with the paths of up to three objects, in the order config, consuming,
        /// producing, and skips any object that is null or IsZero. GetEPath gets true as its second
        /// argument for the first object or when the class changes, and false when the object
        /// shares the class of the previous appended object. The method returns true even if every
        /// object was skipped.
        /// </summary>
        public bool SetEPath(CIPObject ConfigObj, CIPObject ConsumingObj, CIPObject ProducingObj)
        {
            Segments = new List<CIPSegment>();
            bool bClass = false;
            uint lastClass = 0;

            if (ConfigObj != null && !ConfigObj.IsZero)
            {
                AppendEPath(ConfigObj.GetEPath(bIsPadded, true, false));
                bClass = true;
                lastClass = ConfigObj.usClass;
            }
            
            if (ConsumingObj != null && !ConsumingObj.IsZero)
            {
                if (bClass && lastClass == ConsumingObj.usClass)
                {
                    AppendEPath(ConsumingObj.GetEPath(bIsPadded, false, false));
                }
                else
                {
                    AppendEPath(ConsumingObj.GetEPath(bIsPadded, true, false));
                    bClass = true;
                    lastClass = ConsumingObj.usClass;
                }
            }

            if (ProducingObj != null && !ProducingObj.IsZero)
            {
                if (bClass && lastClass == ProducingObj.usClass)
                {
                    AppendEPath(ProducingObj.GetEPath(bIsPadded, false, false));
                }
                else
                {
                    AppendEPath(ProducingObj.GetEPath(bIsPadded, true, false));
                }
            }

            return true;
        }

        /// <summary>
        /// Picks the smallest encoding that fits. A value up to 0xFF uses 1 byte with size code 0,
        /// and up to 0xFFFF uses 2 bytes with size code 1. A larger value uses 4 bytes with size
        /// code 2, and only instance or connection point types may take that form; other types
        /// return false. In padded mode the 2- and 4-byte forms get a leading "00".
        /// </summary>
        public bool AppendLogicalSegment(LogicalSegmentType eLogicalType, int iValue)
        {
            CIPSegment sSegment = new CIPSegment();
            String sHexValue = String.Empty;

            if (Segments == null) { Segments = new List<CIPSegment>(); }
            sSegment.eType = CIPSegmentType.LOGICAL_SEGMENT;

            List<string> segmentByteList= new List<string>();

            if (iValue <= 0xFF)
            {
                sSegment.byFormat |= 0x00;
                // Written as two uppercase hex digits, for example 10 becomes "0A".
                sHexValue = Convert.ToString(iValue, 16).ToUpperInvariant();
                if (sHexValue.Length == 1)
                    sHexValue = "0" + sHexValue;
                segmentByteList.Add(sHexValue);
            }
            else if (iValue <= 0xFFFF)
            {
                sHexValue = String.Empty;
                sSegment.byFormat |= 0x01;
                if (bIsPadded) segmentByteList.Add("00");
                for (int i = 0; i < 2; i++)
                {
                    // Bytes are stored low byte first; for example, 0x1234 becomes "34" then "12".
                    sHexValue = Convert.ToString((byte)(iValue >> (i * 8)), 16).ToUpperInvariant();
                    if (sHexValue.Length == 1)
                        sHexValue = "0" + sHexValue;
                    segmentByteList.Add(sHexValue);
                }
            }
            else if (eLogicalType == LogicalSegmentType.INSTANCE || eLogicalType == LogicalSegmentType.CONNECTIONPOINT)
            {
                sSegment.byFormat |= 0x02;
                if (bIsPadded) segmentByteList.Add("00");
                for (int i = 0; i < 4; i++)
                {
                    sHexValue = Convert.ToString((byte)(iValue >> (i * 8)), 16).ToUpperInvariant();
                    if (sHexValue.Length == 1)
                        sHexValue = "0" + sHexValue;
                    segmentByteList.Add(sHexValue);
                }
            }
            else { return false; }

            // The logical type goes into bits 2–4. For example, a padded INSTANCE of 0x1234 gets
            // format 0x05, which ToString prints as "25 00 34 12".
            sSegment.byFormat |= (byte)((byte)eLogicalType<<2);
            sSegment.astSegment = segmentByteList.ToArray();

            Segments.Add(sSegment);

            return true;
        }

        /// <summary>
        /// Mixing modes is refused because filler bytes are stored inside astSegment, so segments
        /// of the two modes have different layouts. The copied structs share their astSegment
        /// arrays with Path.
        /// </summary>
        public bool AppendEPath(EPath Path)
        {
		    if (bIsPadded != Path.bIsPadded)
		    {
			    return false;
		    }
		
            Segments.AddRange(Path.Segments);

            return true;
        }

        /// <summary>
        /// Each header is rebuilt as (type &lt;&lt; 5) | format, written as two uppercase hex
        /// digits, followed by the stored data strings exactly as kept. The result is the
        /// space-separated form that SetEPath accepts.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            if (Segments == null)
            {
                return "";
            }

            foreach (CIPSegment sSegment in Segments)
            {
                StringBuilder sbSegment = new StringBuilder(Convert.ToString((((byte)sSegment.eType) << 5) | sSegment.byFormat, 16).ToUpperInvariant());
                if (sbSegment.Length == 1)
                {
                    sbSegment.Insert(0, "0");
                }
                sbSegment.Append(" ");

                sb.Append(sbSegment.ToString());
                foreach(string sSegByte in sSegment.astSegment)
                {
                    sb.Append(sSegByte);
                    sb.Append(" ");
                }
            }
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Length is only a quick check; equality rests on the printed text. Data strings that
        /// differ only in letter case, such as "0a" and "0A", therefore make two paths unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            EPath tmp = null;
            try
            {
                tmp = obj as EPath;
            }
            catch
            {
                return false;
            }
            if (tmp == null)
            {
                return false;
            }

            if (this.Length != tmp.Length)
            {
                return false;
            }

            return ToString().Equals(tmp.ToString());
        }

        /// <summary>
        /// Based on ToString, the same as Equals, so paths that are equal hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Gives an empty string and a length of 0 for an empty path. Otherwise every byte gets
        /// "16#" and all bytes are joined by commas; for example, segments "20 04" and "24 01" give
        /// "[16#20,16#04,16#24,16#01]" with uiLength 4.
        /// </summary>
        public string GetIECArray(out uint uiLength)
        {
            StringBuilder sb = new StringBuilder();
            bool bComma = false;

            uiLength = Length;

            if (Length == 0)
                return sb.ToString();

            sb.Append("[");

            foreach (CIPSegment sSegment in Segments)
            {
                if (bComma)
                {
                    bComma = false;
                    sb.Append(",");
                }
                string sVal = Convert.ToString((((byte)sSegment.eType) << 5) | sSegment.byFormat, 16).ToUpperInvariant();
                if (sVal.Length == 1)
                {
                    sVal = "0" + sVal;
                }
                sb.Append("16#");
                sb.Append(sVal);
                if (sSegment.astSegment.Length != 0)
                {
                    foreach (string sVal2 in sSegment.astSegment)
                    {
                        sb.Append(",");
                        sb.Append("16#");
                        sb.Append(sVal2);
                    }
                }
                bComma = true;
            }
            sb.Append("]");

            return sb.ToString();
        }

        /// <summary>
        /// The structs in the new list still share their astSegment arrays with the original path.
        /// </summary>
        public void Clone(EPath original)
        {
            ePathType = original.ePathType;

            // The segment list is copied, so changes to one list do not show up in the other
            // path.
            Segments = original.Segments == null ? null : new List<CIPSegment>(original.Segments);
        }

        /// <summary>
        /// Walks the segments in order. A logical class segment (type 0) sets the current class.
        /// Each following instance (1) or connection point (3) segment then yields one CIPObject
        /// with that class. A non-logical segment ends the class context, and instance segments
        /// seen before any class are ignored.
        /// </summary>
        public CIPObject[] GetCIPObjects(){
            List<CIPObject> objs = new List<CIPObject>();
            bool logical = false;
            ushort lastClassValue = 0;

            if (Segments == null) return objs.ToArray();

            for(int i = 0; i<Segments.Count; i++){
                CIPSegment obj = Segments[i];

                if(obj.eType != EPath.CIPSegmentType.LOGICAL_SEGMENT){
                    logical = false;
                    continue;
                }

                byte logicalPartFormat = 0;
                // This keeps bits 2 to 4, the logical type; the size code in bits 0 and 1 is
                // shifted out, so 1-, 2- and 4-byte entries all match these checks.
                logicalPartFormat = (byte)(obj.byFormat >> 2);

                if(logicalPartFormat == 0){
                    lastClassValue = 0;
                    logical = false;

                    // Bytes are combined low byte first. In padded mode a zero first byte is
                    // skipped as filler, and the later bytes shift down by one place. A nonzero
                    // first byte is taken as the whole 1-byte value. For example, padded "00 34
                    // 12" gives 0x1234.
                    for(int j=0; j<obj.astSegment.Length;j++){
                        if (j==0 && bIsPadded){
                            if (byte.Parse(obj.astSegment[0], System.Globalization.NumberStyles.HexNumber) == 0)
                                continue;
                            else{
                                lastClassValue |= (ushort)(byte.Parse(obj.astSegment[j], System.Globalization.NumberStyles.HexNumber)<<(j * 8));
                                break;
                            }
                        }
                        lastClassValue |= (ushort)(byte.Parse(obj.astSegment[j], System.Globalization.NumberStyles.HexNumber)<<((bIsPadded ? j - 1 : j) * 8));
                    }
                    logical = true;
                }//class

                if(logical){
                    if(logicalPartFormat == 0x3 || logicalPartFormat == 0x01){
                        uint newInstance = 0;
                        ushort newAttribut = 0;
                        bool foundAttribut = false;

                        for(int k=0; k<obj.astSegment.Length; k++){
                            if (k==0 && bIsPadded){
                                if (byte.Parse(obj.astSegment[0], System.Globalization.NumberStyles.HexNumber) == 0)
                                    continue;
                                else{
                                    newInstance |= (uint)byte.Parse(obj.astSegment[k], System.Globalization.NumberStyles.HexNumber)<<(k * 8);
                                    break;
                                }
                            }
                            newInstance |= (uint)byte.Parse(obj.astSegment[k], System.Globalization.NumberStyles.HexNumber)<<((bIsPadded ? k - 1 : k) * 8);
                        }
                        // Only the segment directly after the instance is checked for an attribute
                        // (logical type 4). That attribute segment is visited again on the next
                        // loop pass but matches no branch.
                        if(i+1 < Segments.Count && Segments[i+1].eType == EPath.CIPSegmentType.LOGICAL_SEGMENT && (Segments[i+1].byFormat>>2) == 0x4){
                             for(int l=0; l < Segments[i+1].astSegment.Length; l++){
                                if (l==0 && bIsPadded){
                                    if (byte.Parse(Segments[i+1].astSegment[0], System.Globalization.NumberStyles.HexNumber) == 0)
                                        continue;
                                    else{
                                        newAttribut |= (ushort)(byte.Parse(Segments[i+1].astSegment[l], System.Globalization.NumberStyles.HexNumber)<<(l * 8));
                                        break;
                                    }
                                }
                                if(Segments[i+1].astSegment.Length > l)
                                    newAttribut |= (ushort)(byte.Parse(Segments[i+1].astSegment[l], System.Globalization.NumberStyles.HexNumber)<<((bIsPadded ? l - 1 : l) * 8));
                             }
                             foundAttribut = true;
                        }
                        CIPObject cipObj;
                        if(logicalPartFormat == 0x3){
                            cipObj = new CIPObject(CIPObject.CIPObjectType.CONNECTION_POINT);
                        }
                        else{// 1
                            cipObj = new CIPObject(CIPObject.CIPObjectType.GENERIC_OBJECT);
                        }
                        cipObj.usClass = lastClassValue;
                        cipObj.uiInstance = newInstance;
                        // When no attribute segment follows, the attribute is set to 3.
                        if(foundAttribut)
                            cipObj.usAttribute = newAttribut;
                        else
                            cipObj.usAttribute = 0x3;
                        objs.Add(cipObj);
                    }// instance || connection point
                } // logical
            } // each segment
            return objs.ToArray();
        }

        /// <summary>
        /// A null list and an empty list both count as zero, matching Length returning 0.
        /// </summary>
        public bool IsZero
        {
            get
            {
                if (Segments == null || Segments.Count == 0)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
