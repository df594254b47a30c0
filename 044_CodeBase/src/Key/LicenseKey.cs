using System;

namespace Key
{
    /// <summary>
    /// A licence key and the product code it holds. Without a key the product runs as the
    /// default product, and the key is not valid.
    /// </summary>
    public class LicenseKey
    {
        private static ProductInformation defaultProduct;

        public LicenseKey()
        {
            ProductCode = defaultProduct == null ? new ProductCode() : new ProductCode(defaultProduct);
        }

        /// <summary>
        /// Gets the product code of the key.
        /// </summary>
        public ProductCode ProductCode { get; }

        /// <summary>
        /// Gets a value indicating whether the key is a valid licence.
        /// </summary>
        public bool IsValid { get; }

        /// <summary>
        /// Gets the company the key is licensed to.
        /// </summary>
        public string Company { get; }

        /// <summary>
        /// Gets the serial number of the key.
        /// </summary>
        public string SerialNumber { get; }

        /// <summary>
        /// Gets a value indicating whether the licence never expires.
        /// </summary>
        public bool NeverExpires { get; }

        /// <summary>
        /// Gets the expiration date; set when <see cref="NeverExpires"/> is false.
        /// </summary>
        public DateTime? ExpirationDate { get; }

        /// <summary>
        /// Sets the product the software runs as while it has no valid key.
        /// </summary>
        public static void SetDefaultProduct(ProductInformation product)
        {
            defaultProduct = product;
        }

        /// <summary>
        /// Gets the software version the key is licensed for.
        /// </summary>
        public SoftwareVersion SoftwareVersion { get; }

        /// <summary>
        /// Gets the key's text.
        /// </summary>
        public string SoftwareKey { get; }
    }
}
