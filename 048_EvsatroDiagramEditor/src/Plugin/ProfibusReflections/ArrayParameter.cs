/*
 * Exposes a wrapped data element's value as an array of T, parsed by ParamUtil.CreateNumericArray
 * each time a parameter is assigned, and converts implicitly to T[].
 */
using System;

using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    public class ArrayParameter<T> : ParamAdapter where T : IConvertible
    {
        private T[] _arrayElements;
        private bool _valid;
        public T[] ArrayElements
        {
            get { return _arrayElements; }
        }

        public static implicit operator T[](ArrayParameter<T> param)
        {
            return param.ArrayElements;
        }

        protected override void Wrap(IDataElement param)
        {
            // With no parameter, the previously parsed array is kept, which is null before the
            // first wrap.
            if (Exists)
            {
                _arrayElements = ParamUtil.CreateNumericArray<T>(param.Value, out _valid);
            }
        }
    }
}
