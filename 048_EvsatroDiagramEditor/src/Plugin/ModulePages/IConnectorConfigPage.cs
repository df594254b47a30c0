/*
 * Describes a page that edits the settings of one IConnector. Reload reads values from the
 * connector into the page, and Save writes the edited values back. The interface holds no
 * connector of its own: each call receives the connector to use, so the connector passed to Save
 * decides where the edited values are written.
 */
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Project;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.DeviceData;
using Evsatro.DiagramEditor.Plugin.Project;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.Wizard;
using Evsatro.Protocol.IOObjects.Objects;
using Evsatro.Protocol.IOObjects;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Utilities;
using Evsatro.Forms.PropertyGridEx;
using Evsatro.Protocol.IOTypes.Devices;
using Evsatro.Devices;
using Evsatro.Devices.Extensions.Designer;
using CoreCommandIds = _3S.ElreVia.Core.Commands.CommandIds;
using DeviceCommandIds = _3S.ElreVia.DeviceObject.CommandIds;
using SubCategoriesFBus = Evsatro.Resources.SubCategoriesFBus;
using DeviceCategory = _3S.ElreVia.DeviceObject.DeviceInfo;
using Evsatro.Devices.Configurations.Controls;
using Evsatro.Forms;
using Evsatro.Devices.Channel;
using Evsatro.Devices.Configurations.Controls.ChannelConfiguration;
using Evsatro.DiagramEditor.Plugin.Visualization;
using Evsatro.DiagramEditor.Plugin.ViewReflections;
using Evsatro.DiagramEditor.Plugin.Core;
using Evsatro.DiagramEditor.Plugin.ModulePages;

namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
    public interface IConnectorConfigPage
    {
        // Fill the page with values from the database
        void Reload(_3S.ElreVia.DeviceObject.IConnector connector);
        // Save the values back to database
        void Save(_3S.ElreVia.DeviceObject.IConnector connector);

    }
}
