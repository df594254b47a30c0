namespace Key
{
    /// <summary>
    /// A licence key and the product code it holds.
    /// </summary>
    public class LicenseKey
    {
        /// <summary>
        /// Gets the product code of the key.
        /// </summary>
        public ProductCode ProductCode { get; } = new ProductCode();
    }
}
