using _3S.ElreVia.DeviceObject;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// An attribute on a bound property whose value is not the parameter's plain text: it reads
    /// the property's value from the parameter and writes it back.
    /// </summary>
    public interface IParameterAccessProvider
    {
        /// <summary>
        /// Returns the property's value read from the parameter; current is the value the new
        /// binding holds.
        /// </summary>
        object Read(IDataElement element, object current);

        void Write(IDataElement element, object value);
    }
}
