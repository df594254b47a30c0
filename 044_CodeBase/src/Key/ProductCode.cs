namespace Key
{
    /// <summary>
    /// The product code of a licence key.
    /// </summary>
    public class ProductCode
    {
        /// <summary>
        /// Gets the operation mode the key grants ("Lite", "Advanced"); empty when the key grants none.
        /// </summary>
        public string OperationMode { get; } = string.Empty;
    }
}
