using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualStyles
{
	/// <summary>
	/// Access of the plug-in to the host's system instances.
	/// </summary>
	internal static class APEnvironment
	{
		internal static IEngine Engine => SystemInstances.Engine;

		internal static IMessageService MessageService => SystemInstances.MessageService;

		internal static IUndoManager CreateUndoMgr() => new UndoManager();
	}
}
