/*
 * Declares read-only access to the services the project update code draws on: device, finder and
 * diagram-editor helpers, engine, object and online managers, the frame window, profile data, and
 * the registered update actions and validators. Grouping them behind one interface lets callers
 * reach any of them through a single object.
 */
using System.Collections.Generic;

using CdsObjectsHelper.Editors;
using CdsObjectsHelper.Objects;

using Key;

using License.OccurrenceRegistry;

// using Online; -- nothing of it is used here and no part holds it.

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;

namespace ProjectUpdate
{
  internal interface IDependencies
  {
    Evsatro.DiagramEditor.IDeviceFilterFactory DeviceFilterFactory { get; }

    IDeviceRepository DeviceRepository { get; }

    IEditorHelper EditorHelper { get; }

    IEngine3 Engine { get; }

    IFinderFactory FinderFactory { get; }

    IWinFormWrapper FrameForm { get; }

    NextoSet.INextoSetRepository NextoSetRepo { get; }

    IOccurrenceRegistryService OccurrenceRegistryService { get; }

    IObjectManager ObjectMgr { get; }

    IOnlineManager8 OnlineMgr { get; }

    string ProfileName { get; }

    IProfileProvider ProjectProfileProvider { get; }

    NextoSystem.IRedundancyHelper RedundancyHelper { get; }

    Evsatro.DiagramEditor.IStorageFormat StorageFormat { get; }

    CdsObjectsHelper.Devices.ITargetHelper TargetHelper { get; }

    /// <summary>
    /// Plain sequences, so whoever enumerates them gets the actions and validators in whatever
    /// order the implementation supplies.
    /// </summary>
    IEnumerable<IUpdateProjectAction> UpdateProjectActions { get; }

    IEnumerable<IUpdateValidator> UpdateValidators { get; }
  }
}
