namespace Key
{
    /// <summary>
    /// The product code of a licence key.
    /// </summary>
    public class ProductCode
    {
        public ProductCode()
        {
        }

        internal ProductCode(ProductInformation product)
        {
            OperationMode = product.OperationMode;
            LicenseName = product.Name;
            PartNumber = product.PartNumber;
        }

        /// <summary>
        /// Gets the operation mode the key grants ("Lite", "Advanced"); empty when the key grants none.
        /// </summary>
        public string OperationMode { get; } = string.Empty;

        /// <summary>
        /// Gets the name of the licensed product.
        /// </summary>
        public string LicenseName { get; } = string.Empty;

        /// <summary>
        /// Gets the part number of the licensed product.
        /// </summary>
        public string PartNumber { get; } = string.Empty;
    }
}
