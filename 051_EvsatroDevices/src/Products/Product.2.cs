using System;

namespace Evsatro.Devices.Products
{
    /// <summary>
    /// Describe a product, using the order number and description.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// Order number for product.
        /// </summary>
        private readonly string _name;

        /// <summary>
        /// Product description.
        /// </summary>
        private readonly string _description;

        /// <summary>
        /// Initializes a new instance of the <see cref="Product"/> class.
        /// </summary>
        /// <param name="name">The order number of the product.</param>
        /// <param name="description">The description of the product.</param>
        public Product(string name, string description)
        {
            this._name = name;
            this._description = description;
        }

        /// <summary>
        /// Gets order number for product.
        /// </summary>
        public string Name
        {
            get { return this._name; }
        }

        /// <summary>
        /// Gets the product description.
        /// </summary>
        public string Description
        {
            get { return this._description; }
        }

        /// <summary>
        /// Count takes part in Equals and GetHashCode, so changing it moves the product's hash
        /// while it sits in a hashed collection.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Compares two product by its names.
        /// </summary>
        /// <param name="productA">The first product to compare.</param>
        /// <param name="productB">The second product to compare.</param>
        /// <returns>Integer which indicates whether productA is <c>greater than</c> 
        /// (greater than zero), <c>equals</c> (zero) or <c>lower than</c> (lower than zero) 
        /// productB using the names.</returns>
        public static int CompareByName(Product productA, Product productB)
        {
            // Ordinal comparison sorts by character code, so "Z" comes before "a" and the result
            // does not depend on culture.
            return string.Compare(productA.Name, productB.Name, System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Check if two <see cref="Product"/> have the same properties values.
        /// </summary>
        /// <param name="obj">Product to compare with.</param>
        /// <returns><c>True</c> if sumbody has the same properties values.</returns>
        public override bool Equals(object obj)
        {
            Product other = obj as Product;

            if (other == null)
            {
                return false;
            }

            // Two products with the same order number and description but different counts are not
            // equal.
            return (this._name == other._name) && (this._description == other._description) &&
                   (this.Count == other.Count);
        }

        /// <summary>
        /// Get a hash code to identify the object.
        /// </summary>
        /// <returns>An identifier for the current item.</returns>
        public override int GetHashCode()
        {
            int code = 17;
            // Starts at 17 * 23 = 391 plus the name's hash. Each later field multiplies the
            // running value by 23 before adding its own hash.
            code = code * 23 + this._name.GetHashCode();
            code = code * 23 + this._description.GetHashCode();
            code = code * 23 + this.Count.GetHashCode();
            return code;
        }
    }
}
