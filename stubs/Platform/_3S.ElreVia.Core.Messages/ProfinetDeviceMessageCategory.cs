// Stand-in for the host platform: the message category of the host's Profinet device messages (its Profinet
// plug-in is not rebuilt; 048's Profinet slot check writes its messages into this category).
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Messages
{
    [TypeGuid("{0C199FC5-F976-42E5-A469-39015E014E8D}")]
    public class ProfinetDeviceMessageCategory : IMessageCategory
    {
        public string Text => "Profinet devices";
    }
}
