using System;
using System.Xml.Serialization;

namespace _3S.ElreVia.Ethercat.EtherCATConfigClass
{
    public class EtherCATConfigConfigSlaveProcessData
    {
    }

    public class EtherCATConfigConfigSlaveMailbox
    {
    }

    public class ECatCmdType
    {
    }

    public class EtherCATConfigConfigCyclicFrameCmd
    {
    }

}
