namespace Key
{
    /// <summary>
    /// A product a licence can be for: its part number, name and operation mode.
    /// </summary>
    public class ProductInformation
    {
        public ProductInformation(string partNumber, string name, string operationMode)
        {
            PartNumber = partNumber;
            Name = name;
            OperationMode = operationMode;
        }

        /// <summary>
        /// Gets or sets the products a licence key may be for.
        /// </summary>
        public static ProductInformation[] Produtos { get; set; }

        public string PartNumber { get; }

        public string Name { get; }

        public string OperationMode { get; }
    }
}
