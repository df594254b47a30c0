/*
 * Reads and writes the parameters of one device parameter set by Id. Each Read call fetches the
 * parameter and returns a new typed view that decodes the value at once. The Write overloads turn
 * .NET values into IEC text before assigning Value. A parameter the set returns as null gives a
 * view whose Exists is false, or a write that is skipped.
 */
using System;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.ProfibusReflections
{
    public class ParameterSetAdapter
    {
        IParameterSet2 pset;

        public ParameterSetAdapter(IParameterSet2 pset)
        {
            this.pset = pset;
        }

        public ArrayParameter<T> ReadArray<T>(long paramID)
            where T : IConvertible
        {
            return new ArrayParameter<T>() { Parameter = pset.GetParameter(paramID) };
        }

        public BooleanParameter ReadBool(long paramID)
        {
            return new BooleanParameter() { Parameter = pset.GetParameter(paramID) };
        }

        public EnumerationParameter<T> ReadEnumeration<T>(long paramID)
            where T : IConvertible
        {
            return new EnumerationParameter<T>() { Parameter = pset.GetParameter(paramID) };
        }

        public NumberParameter<T> ReadNumber<T>(long paramID)
            where T : IConvertible
        {
            return new NumberParameter<T>() { Parameter = pset.GetParameter(paramID) };
        }

        public RangeParameter<T> ReadRange<T>(long paramID)
            where T : IConvertible
        {
            return new RangeParameter<T>() { Parameter = pset.GetParameter(paramID) };
        }

        public StringParameter ReadString(long paramID)
        {
            return new StringParameter() { Parameter = pset.GetParameter(paramID) };
        }

        public StructParameter ReadStruct(long paramID)
        {
            return new StructParameter() { Parameter = pset.GetParameter(paramID) };
        }

        /// <summary>
        /// Formats a four-byte address as an array literal. Any other length passes null text on to
        /// the string overload.
        /// </summary>
        public void Write(long paramID, byte[] value)
        {
            string txt = ParamUtil.CreateArrayStringFromIP(value);
            Write(paramID, txt);
        }

        /// <summary>
        /// Uses ConvertIEC.Format, so a Bool parameter gets the IEC boolean text and other types
        /// get the value's ToString.
        /// </summary>
        public void Write(long paramID, bool value)
        {
            var param = pset.GetParameter(paramID);
            if (param != null)
            {
                string iec = ConvertIEC.Format(value, param);
                param.Value = iec;
            }
        }

        /// <summary>
        /// Any value goes through ConvertIEC.Format, which casts the value to bool when the
        /// parameter's type is Bool.
        /// </summary>
        public void Write(long paramID, object value)
        {
            var param = pset.GetParameter(paramID);
            if (param != null)
            {
                string iec = ConvertIEC.Format(value, param);
                param.Value = iec;
            }
        }

        /// <summary>
        /// Single-byte string parameters get txt in single quotes exactly as given, for example abc
        /// becomes 'abc'. Other types receive txt unchanged.
        /// </summary>
        public void Write(long paramID, string txt)
        {
            var param = pset.GetParameter(paramID);
            if (param != null)
            {
                if (ConvertIEC.GetTypeClass(param.BaseType) == _3S.ElreVia.Core.LanguageModel.TypeClass.StringSingleByte)
                {
                    param.Value = "'" + txt + "'";
                }
                else
                {
                    param.Value = txt;
                }
            }
        }
    }
}
