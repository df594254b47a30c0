/*
 * Reads a wrapped data element's IEC value as a boolean through ConvertIEC.TryParseBool whenever a
 * parameter is assigned, and converts implicitly to bool.
 */
using System;

using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    public class BooleanParameter : ParamAdapter
    {
        private bool _booleanValue;
        private bool valid;

        public bool BooleanValue
        {
            get { return _booleanValue; }
        }

        public static implicit operator Boolean(BooleanParameter param)
        {
            return param.BooleanValue;
        }

        protected override void Wrap(IDataElement param)
        {
            // A value that does not parse leaves BooleanValue false.
            if (Exists)
                valid = ConvertIEC.TryParseBool(param.Value, out this._booleanValue);
        }
    }
}
