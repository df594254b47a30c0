using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
    public partial class LocalModuleMapping
    {
        /// <summary>
        /// Writes the channel at the id with the parameter's name, help text and IEC type. A
        /// channel that was there is replaced; its variable mapping moves to the new one when the
        /// types fit.
        /// </summary>
        private void CreateChannel(long parameterID, string stName, string stHelp, AccessRight onlineAccess, AccessRight offlineAccess, ChannelType channelType, string stIecType, string stBaseType, uint uiBitSize)
        {
            IParameterSet2 paramSet = _connector.HostParameterSet as IParameterSet2;
            if (paramSet == null)
            {
                return;
            }
            IParameter15 oldChannel = null;
            IParameterSection section = null;
            if (paramSet.Contains(parameterID))
            {
                oldChannel = paramSet.GetParameter(parameterID) as IParameter15;
                section = paramSet.GetParameter(parameterID).Section;
                paramSet.RemoveParameter(parameterID);
            }
            IStringRef name = paramSet.StringTable.CreateStringRef("", "", stName);
            IStringRef help = paramSet.StringTable.CreateStringRef("", "", stHelp);
            IParameter15 newChannel = paramSet.AddParameter(parameterID, name, help, onlineAccess, offlineAccess, channelType, stIecType, section) as IParameter15;
            CopyChannelMapping(oldChannel, newChannel);
        }
    }
}
