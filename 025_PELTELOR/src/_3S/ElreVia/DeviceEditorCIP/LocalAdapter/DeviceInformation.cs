/*
 * Holds the identity of a CIP device as public fields: vendor name and ID, device type, product
 * code, product name, and major and minor revision.
 */
namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
    public struct DeviceInformation
    {
        public string VendorName;
		public ushort VendorID;
		public ushort DeviceType;
		public ushort ProductCode;
		public string ProductName;
		public ushort MajorRevision;
		public ushort MinorRevision;

        /// <summary>
        /// Copies each argument into the field of the same name; no value is checked or converted.
        /// </summary>
        public DeviceInformation(string VendorName, ushort VendorID, ushort DeviceType, ushort ProductCode, string ProductName, ushort MajorRevision, ushort MinorRevision)
        {
            this.VendorName = VendorName;
            this.VendorID = VendorID;
            this.DeviceType = DeviceType;
            this.ProductCode = ProductCode;
            this.ProductName = ProductName;
            this.MajorRevision = MajorRevision;
            this.MinorRevision = MinorRevision;
        }
    }
}
