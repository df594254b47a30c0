// Stand-in for the host platform: the change of one parameter.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public class ParameterChangedEventArgs : EventArgs
    {
        public ParameterChangedEventArgs(IParameter parameter)
        {
            Parameter = parameter;
        }

        public IParameter Parameter { get; }
    }
}
