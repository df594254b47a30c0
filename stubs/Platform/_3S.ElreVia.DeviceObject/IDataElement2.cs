// Stand-in for the host platform: a data element that can be watched and written online.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDataElement2 : IDataElement
    {
        bool CanWatch { get; }

        IOnlineVarRef CreateWatch();
    }
}
