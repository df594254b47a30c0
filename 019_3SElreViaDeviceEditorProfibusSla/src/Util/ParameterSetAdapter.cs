using System;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorProfibusSlave.Util
{
	/// <summary>
	/// Reads a parameter set's parameters by id as typed values and writes values back as IEC
	/// literals. A missing id reads as a parameter that does not exist and is not written.
	/// </summary>
	class ParameterSetAdapter
	{
		private readonly IParameterSet2 pset;

		public ParameterSetAdapter(IParameterSet2 pset)
		{
			this.pset = pset;
		}

		public ArrayParameter<T> ReadArray<T>(long paramID) where T : IConvertible
		{
			return new ArrayParameter<T> { Parameter = pset.GetParameter(paramID) };
		}

		public BooleanParameter ReadBool(long paramID)
		{
			return new BooleanParameter { Parameter = pset.GetParameter(paramID) };
		}

		public EnumerationParameter<T> ReadEnumeration<T>(long paramID) where T : IConvertible
		{
			return new EnumerationParameter<T> { Parameter = pset.GetParameter(paramID) };
		}

		public NumberParameter<T> ReadNumber<T>(long paramID) where T : IConvertible
		{
			return new NumberParameter<T> { Parameter = pset.GetParameter(paramID) };
		}

		public void Write(long paramID, object value)
		{
			IParameter param = pset.GetParameter(paramID);
			if (param != null)
				param.Value = ConvertIEC.Format(value);
		}
	}
}
