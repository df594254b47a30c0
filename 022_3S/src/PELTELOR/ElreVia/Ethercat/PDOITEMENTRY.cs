/*
 * Describes one object mapped into a PDO by its index, subindex, bit size and bit offset, together
 * with its names, its data type and its IEC variable mappings. Clone copies another entry into
 * this one, and IsEqual compares only the object and text fields.
 */
using _3S.ElreVia.Utilities;
using System;

namespace _3S.ElreVia.Ethercat
{
	public class PDOITEMENTRY
	{
		public UInt32	uiIndex;		// 0x4911 Sinec-Index
		public UInt16	usSubIndex;		// Sub-Index
		/// <summary>
		/// uiSize and uiOffs are both counted in bits; an entry of 16 bits at offset 8 occupies
		/// bits 8 through 23 of the PDO.
		/// </summary>
		public UInt32	uiSize;			// Size of item in bits
		public UInt32	uiOffs;			// Offset in bits of global size of one PDO
		public string	sName           = string.Empty;
        public string   sDescription    = string.Empty;       // variable description
		public string   sDataType       = string.Empty;       // data type of variable
		public string		stMappingVariable       = string.Empty;       //IEC - variable name in Desigener MappingEditor
		/// <summary>
		/// Clone adds its pairs to this instance's dictionary, and IsEqual ignores it.
		/// </summary>
		public LDictionary<string,string>
						_dictMappingVariable = new LDictionary<string,string>(); //directVariable, IEC - variable name
        public bool bDependOnSlot;
        public bool bDependOnSlotGroup;

        /// <summary>
        /// Copies every field from original. The mapping dictionary is not cleared first, so any
        /// pairs already in this instance stay and original's pairs are added to them.
        /// PDOITEM.Clone always calls this on a newly created entry.
        /// </summary>
        public void Clone(PDOITEMENTRY original)
        {
            this.uiIndex = original.uiIndex;
            this.usSubIndex = original.usSubIndex;
            this.uiSize = original.uiSize;
            this.uiOffs = original.uiOffs;
            this.sName = original.sName;
            this.sDescription = original.sDescription;
            this.sDataType = original.sDataType;
            this.stMappingVariable = original.stMappingVariable;
            foreach (var i in original._dictMappingVariable)
            {
                this._dictMappingVariable.Add(i.Key, i.Value);
            }
            this.bDependOnSlot = original.bDependOnSlot;
            this.bDependOnSlotGroup = original.bDependOnSlotGroup;

        }

        /// <summary>
        /// Matches index, subindex, size, offset, name, description and data type.
        /// stMappingVariable, the mapping dictionary and both slot flags are not compared, so
        /// entries mapped to different IEC variables still count as equal.
        /// </summary>
        public bool IsEqual(PDOITEMENTRY compare)
        {
            if (this.uiIndex != compare.uiIndex)
            {
                return false;
            }
            if (this.usSubIndex != compare.usSubIndex)
            {
                return false;
            }
            if (this.uiSize != compare.uiSize)
            {
                return false;
            }
            if (this.uiOffs != compare.uiOffs)
            {
                return false;
            }

            if (this.sName != compare.sName)
            {
                return false;
            }
            if (this.sDescription != compare.sDescription)
            {
                return false;
            }
            if (this.sDataType != compare.sDataType)
            {
                return false;
            }

           
            return true;
        }
    }
}
