using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace;
using Xunit;

namespace Tests.Parts
{
    /// <summary>The trace element's helpers of 010, on trace packets and errors made here.</summary>
    public class VisuElementImplementationExtensionsTests
    {
        private static TraceMgrPacket Packet(string stTask) => new TraceMgrPacket
        {
            stTaskName = stTask,
            uiBufferEntries = 1000,
            Variables = new ITraceMgrVariable[] { new PELTELOR.ElreVia.Core.Online.TraceMgrVariable { stVariableName = "PLC_PRG.rTemp", nGraphColor = 255 } },
        };

        /// <summary>
        /// The packet the trace runs with is compared with the one the device holds now: the same
        /// configuration is no change, another task is, and the device's packet is handed out.
        /// </summary>
        [Fact]
        public void ChangeObserverNoticesAChangedPacketOnTheDevice()
        {
            var device = new DeviceTraceManager();
            device.Packets["Trace"] = Packet("MainTask");
            var observer = new TraceMgrPaketChangeObserver();

            Assert.False(observer.HasChanged("Trace", Packet("MainTask"), device, out ITraceMgrPacket unchanged));
            Assert.Null(unchanged);

            device.Packets["Trace"] = Packet("FastTask");
            Assert.True(observer.HasChanged("Trace", Packet("MainTask"), device, out ITraceMgrPacket changed));
            Assert.Same(device.Packets["Trace"], changed);
        }

        /// <summary>The trace's errors are listed in their order with the texts of the part's resources.</summary>
        [Fact]
        public void ErrorContainerListsTheTraceErrorsInOrder()
        {
            var errors = new ErrorContainer();
            errors.SetInvalidFilenameLoad("trace.txt");
            errors.SetMoreVariablesInTraceThanConfigured(true);

            Assert.Equal(2, errors.GetErrorCount(null));
            Assert.Equal("Trace too many variables error", errors.GetFirstError(null));
            Assert.Equal("Trace invalid filename load error trace.txt", errors.GetNextError(null));
            Assert.Equal(string.Empty, errors.GetNextError(null));
        }
    }
}
