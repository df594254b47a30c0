/*
 * Base for listed items: an immutable name and description plus a settable Count, with ordinal
 * name comparison and value equality over all three fields. Module, Cable and Accessory derive
 * from it.
 */
namespace Evsatro.Devices.Products
{
    using System;

    public class Product
    {
        private readonly string _name;
        private readonly string _description;

        public Product(string name, string description)
        {
            this._name = name;
            this._description = description;
        }

        public string Name
        {
            get
            {
                return this._name;
            }
        }

        public string Description
        {
            get
            {
                return this._description;
            }
        }

        public int Count { get; set; }

        /// <summary>
        /// Ordinal, so case-sensitive by character code: "Z" sorts before "a".
        /// </summary>
        public static int CompareByName(Product productA, Product productB)
        {
            return string.Compare(productA.Name, productB.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Count takes part in equality and in the hash, so changing it changes both.
        /// </summary>
        public override bool Equals(object obj)
        {
            Product product = obj as Product;

            return product != null
                && this._name == product._name
                && this._description == product._description
                && this.Count == product.Count;
        }

        public override int GetHashCode()
        {
            // Overflow is fine, just wrap
            return ((((unchecked(17 * 23) + this._name.GetHashCode()) * 23) + this._description.GetHashCode()) * 23) + this.Count.GetHashCode();
        }
    }
}
