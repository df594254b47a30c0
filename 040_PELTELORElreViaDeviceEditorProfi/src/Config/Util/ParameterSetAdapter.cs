/*
 * Wraps a parameter set so a parameter is read by id as a BooleanParameter, which records whether
 * the set returned it and its boolean value; a null parameter reads as false, and the explicit
 * bool conversion yields that value.
 */
using _3S.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config.Util
{
    /// <summary>Reads a parameter set's parameters by id as typed values.</summary>
    class ParameterSetAdapter
    {
        private readonly IParameterSet2 pset;

        public ParameterSetAdapter(IParameterSet2 pset)
        {
            this.pset = pset;
        }

        /// <summary>False when the parameter is missing or not TRUE.</summary>
        public BooleanParameter ReadBool(long paramID)
        {
            return new BooleanParameter(pset.GetParameter(paramID));
        }
    }

    class BooleanParameter
    {
        internal BooleanParameter(IDataElement parameter)
        {
            Exists = parameter != null;
            // The && tests Exists first, so a null parameter never has its Value read.
            BooleanValue = Exists && ParameterUtil.GetBool(parameter.Value);
        }

        public bool Exists { get; private set; }

        public bool BooleanValue { get; private set; }

        public static explicit operator bool(BooleanParameter param)
        {
            return param.BooleanValue;
        }
    }
}
