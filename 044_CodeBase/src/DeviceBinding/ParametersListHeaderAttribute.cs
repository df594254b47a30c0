using System;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Names the parameter that heads the parameter list whose entries the binding class stands
    /// for (see <see cref="ParameterBinding.ParametersListHeader"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ParametersListHeaderAttribute : Attribute
    {
        public ParametersListHeaderAttribute(long parameterId)
        {
            ParameterId = parameterId;
        }

        public long ParameterId { get; }
    }
}
