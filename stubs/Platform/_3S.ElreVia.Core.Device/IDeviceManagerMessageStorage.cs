// Stand-in for the host platform: the messages parts keep per application for the device manager.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Messages;

namespace _3S.ElreVia.Core.Device
{
    public interface IDeviceManagerMessageStorage
    {
        void ClearMessages(Guid applicationGuid, Guid ownerTypeGuid);

        void AddMessage(Guid applicationGuid, Guid objectGuid, Guid ownerTypeGuid, IMessage message);

        IMessage[] GetMessages(Guid applicationGuid);
    }
}
