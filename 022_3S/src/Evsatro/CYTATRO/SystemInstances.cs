using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.Core.Views;

namespace Evsatro.CYTATRO
{
	/// <summary>Provides access to global singleton instances.</summary>
    internal static class SystemInstances
	{
		#region Public properties

		/// <summary>
		/// Returns a reference to the apllication's <see cref="IEngine3"/> instance.
		/// </summary>
		public static IEngine3 Engine => AP.Engine;

		/// <summary>
		/// Returns a reference to the apllication's <see cref="IWinFormWrapper"/> instance.
		/// </summary>
		public static IWinFormWrapper FrameForm => AP.FrameForm;

		/// <summary>
		/// Returns a reference to the apllication's <see cref="ILanguageModelManager"/> instance.
		/// </summary>
		public static ILanguageModelManager LanguageModelMgr => AP.LanguageModelMgr;

		/// <summary>
		/// Returns a reference to the apllication's <see cref="IMessageStorage"/> instance.
		/// </summary>
		public static IMessageStorage MessageStorage => AP.MessageStorage;

		/// <summary>
		/// Returns a reference to the apllication's <see cref="IObjectManager"/> instance.
		/// </summary>
		public static IObjectManager ObjectMgr => AP.ObjectMgr;

		/// <summary>
		/// Returns a reference to the apllication's <see cref="IOnlineManager"/> instance.
		/// </summary>
		public static IOnlineManager OnlineMgr => AP.OnlineMgr;


		/// <summary>
		/// Returns a reference to the apllication's <see cref="ITargetSettingsManager"/> instance.
		/// </summary>
		public static ITargetSettingsManager TargetSettingsMgr => AP.TargetSettingsMgr;
		#endregion

	}
}
