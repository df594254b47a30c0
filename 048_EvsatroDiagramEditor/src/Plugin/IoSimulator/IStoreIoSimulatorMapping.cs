/*
 * Holds IoSimulatorMapping entries, which are added one at a time, removed all together by Clear,
 * and read back as a List. Whether that list is a copy and in what order it holds the entries is
 * left to the implementation.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Commands;
using Evsatro.DiagramEditor.Plugin.Visualization;
using Evsatro.DiagramEditor.Plugin.Communication;
using System.Windows.Forms;
using Evsatro.DiagramEditor.Plugin.Protocol.Plugin;
using Evsatro.DiagramEditor.Plugin.Wizard;
using Evsatro.Devices.DeviceData;
using Evsatro.DiagramEditor.Plugin;
using Evsatro.DiagramEditor.Plugin.Core;
using Evsatro.DiagramEditor.Plugin.IoSimulator;

namespace Evsatro.DiagramEditor.Plugin.IoSimulator
{
    public interface IStoreIoSimulatorMapping
    {
        void Add(IoSimulatorMapping ioSimulatorMapping);
        void Clear();
        List<IoSimulatorMapping> GetAllMappings();
    }
}
