using System.Globalization;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.DeviceBinding.ParameterBinding
{
    /// <summary>
    /// What the header parameter of a parameter list tells: its sub-elements FirstParameterId,
    /// MaxCount and DefaultParameterId. The entries are the parameters from FirstParameterId to
    /// FirstParameterId + MaxCount - 1 that the device holds.
    /// </summary>
    public class ParametersListHeader : IParametersListHeader
    {
        public long FirstParameterId { get; private set; }

        public int MaxCount { get; private set; }

        public long DefaultParameterId { get; private set; }

        /// <summary>
        /// Reads the header parameter; null when the parameter set holds no such parameter.
        /// </summary>
        public static ParametersListHeader Read(IParameterSet parameterSet, long headerId)
        {
            IParameter header = parameterSet.GetParameter(headerId);
            if (header == null || !header.HasSubElements)
            {
                return null;
            }

            return new ParametersListHeader
            {
                FirstParameterId = Number(header, "FirstParameterId"),
                MaxCount = (int)Number(header, "MaxCount"),
                DefaultParameterId = Number(header, "DefaultParameterId"),
            };
        }

        private static long Number(IDataElement header, string name)
        {
            return header.SubElements.Contains(name) ? long.Parse(header.SubElements[name].Value, CultureInfo.InvariantCulture) : 0;
        }
    }
}
