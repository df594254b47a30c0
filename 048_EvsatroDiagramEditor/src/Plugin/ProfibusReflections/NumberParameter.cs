/*
 * Reads a wrapped data element's IEC value as a number of type T whenever a parameter is assigned,
 * and converts implicitly to T.
 */
using System;

using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core;

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    public class NumberParameter<T> : ParamAdapter where T : IConvertible
    {
        private T _numericValue;
        private bool valid;

        public T NumericValue
        {
            get { return _numericValue; }
        }

        public static implicit operator T(NumberParameter<T> param)
        {
            return param.NumericValue;
        }

        protected override void Wrap(IDataElement param)
        {
            if (Exists)
            {
                // in case the value of the parameter is empty,
                // this parameter is evaluated to 0
                if (!string.IsNullOrEmpty(param.Value))
                {
                    // A value that does not parse or does not fit T leaves NumericValue at
                    // default(T), because TryParseNumeric sets its out value on every failure.
                    valid = ConvertIEC.TryParseNumeric<T>(param.Value, out this._numericValue);
                }
                else
                {
                    _numericValue = default(T);
                    valid = true;
                    return;
                }
            }
        }
    }
}
