/*
 * Groups the host services a consumer needs behind one internal interface: the engine, the frame
 * window wrapper, message and option storage, the object manager and the OEM features, each as a
 * read-only property.
 */
namespace MasterTool
{
	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.Messages;
	using _3S.ElreVia.Core.Objects;
	using _3S.ElreVia.Core.Options;
	using _3S.ElreVia.Core.Views;

	using Evsatro.DiagramEditor.OemSettings;

	/// <summary>
	/// The core services the start uses.
	/// </summary>
	internal interface IDependencies
	{
		IEngine2 Engine { get; }

		IWinFormWrapper FrameForm { get; }

		IMessageStorage MessageStorage { get; }

		IObjectManager ObjectMgr { get; }

		IOemCommonFeatures OemFeatures { get; }

		IOptionStorage OptionStorage { get; }
	}
}
