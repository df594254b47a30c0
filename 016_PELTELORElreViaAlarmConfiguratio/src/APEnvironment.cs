/*
 * Gives the alarm configuration editors one static place to get host services and object
 * factories. APEnvironment holds a lazily built DependencyBag. The first time any member is used,
 * the bag's constructor runs and asks the component model to fill every attributed provider
 * property. Properties then read Value from the shared providers, and the Create methods call
 * Create on the non-shared ones, so callers never deal with providers or injection attributes.
 * Adding a service takes two steps: a provider property with an attribute in the bag, and a
 * matching accessor here that names it.
 */
using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.RuntimeStorage;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.TextList;
using System.Diagnostics.CodeAnalysis;
using PELTELOR.ElreVia.ProjectCompare;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors
{
	/// <summary>
	/// Every member goes through s_bag.Value, so whichever member is used first starts injection.
	/// None of them can return anything until the component model has resolved the bag's
	/// properties.
	/// </summary>
	static class APEnvironment
	{
		#region Core

		/// <summary>
		/// Reads FrameForm through the injected proxy on every access instead of keeping a copy, so
		/// the result is whatever the proxy holds at the moment of the call.
		/// </summary>
		public static IWinFormWrapper FrameForm
		{
			get { return s_bag.Value.FrameFormProxy.FrameForm; }
		}

		/// <summary>
		/// The backing provider is declared in the bag's InfoObjects region, not Core, so look
		/// there when changing it; the region names in the two classes do not line up one to one.
		/// </summary>
		public static IMessageServiceWithKeys MessageService
		{
			get { return s_bag.Value.MessageServiceProvider.Value; }
		}

		#endregion // Core


		#region Online

		/// <summary>
		/// Read-only property over a shared provider: it returns the provider's Value and never
		/// calls Create.
		/// </summary>
		public static IOnlineManager OnlineMgr
		{
			get { return s_bag.Value.OnlineMgrProvider.Value; }
		}

		#endregion // Online


		#region Objects

		/// <summary>
		/// Calls Create on a non-shared provider instead of reading Value. Whether each call yields
		/// a new undo manager depends on the provider, not on this method.
		/// </summary>
		public static IUndoManager CreateUndoMgr()
		{
			return s_bag.Value.UndoMgrProvider.Create();
		}

		#endregion // Objects


		#region RuntimeStorage

		/// <summary>
		/// The providers behind this method and the next two are declared in the bag's
		/// AlarmConfigurationObjects region, even though they are grouped under RuntimeStorage
		/// here.
		/// </summary>
		public static IStorageSizeLimit CreateStorageSizeLimit()
		{
			return s_bag.Value.StorageSizeLimitProvider.Create();
		}

		public static ICountRecordsLimit CreateCountRecordsLimit()
		{
			return s_bag.Value.CountRecordsLimitProvider.Create();
		}

		/// <summary>
		/// Returns the broader IFileLimit type, while the two methods above return their specific
		/// limit interfaces, so callers of this one see only the file-limit members.
		/// </summary>
		public static IFileLimit CreateNoLimit()
		{
			return s_bag.Value.NoLimitProvider.Create();
		}

		#endregion // RuntimeStorage


		#region ImagePool

		/// <summary>
		/// Forwards to a provider resolved by a specific identifier in the bag; the method adds no
		/// configuration of its own.
		/// </summary>
		public static IImagePoolSearcher CreateImagePoolSearcher()
		{
			return s_bag.Value.ImagePoolSearcherProvider.Create();
		}

		#endregion // ImagePool


		#region Controls

		/// <summary>
		/// The editor and the renderer below come from two separate providers, and nothing here
		/// pairs them. Callers that need both must request each one.
		/// </summary>
		public static ITreeTableViewEditor CreateImagePoolItemTreeTableViewEditor()
		{
			return s_bag.Value.ImagePoolItemTreeTableViewEditorProvider.Create();
		}

		public static ITreeTableViewRenderer CreateImagePoolItemTreeTableViewRenderer()
		{
			return s_bag.Value.ImagePoolItemTreeTableViewRendererProvider.Create();
		}

		#endregion // Controls


		#region AlarmConfigurationObjects

		/// <summary>
		/// Exposed as a property because its provider is declared Shared and read through Value.
		/// The members around it that return new objects use Create on non-shared providers.
		/// </summary>
		public static IEditorPositionCalculator2 EditorPositionCalculator
		{
			get { return s_bag.Value.EditorPositionCalculatorProvider.Value; }
		}

		public static INullableColor CreateNullableColor()
		{
			return s_bag.Value.NullableColorProvider.Create();
		}

		/// <summary>
		/// Each call goes through the provider's Create. Any setup of the returned alarm is up to
		/// the caller.
		/// </summary>
		public static IAlarm CreateAlarm()
		{
			return s_bag.Value.AlarmProvider.Create();
		}

		public static IAlarmNotificationActionFactory AlarmNotificationActionFactory
		{
			get { return s_bag.Value.AlarmNotificationActionFactoryProvider.Value; }
		}

		public static IAlarmStateGraphFactory AlarmStateGraphFactory
		{
			get { return s_bag.Value.AlarmStateGraphFactoryProvider.Value; }
		}

		public static ICallNotifiable CallNotifiable
		{
			get { return s_bag.Value.CallNotifiableProvider.Value; }
		}

		public static IAlarmNotifiableFactory CreateAlarmNotifiableFactory()
		{
			return s_bag.Value.AlarmNotifiableFactoryProvider.Create();
		}

		public static IDisplayOptions CreateDisplayOptions()
		{
			return s_bag.Value.DisplayOptionsProvider.Create();
		}

		public static IObservationTypeFactory CreateObservationTypeFactory()
		{
			return s_bag.Value.ObservationTypeFactoryProvider.Create();
		}

		#endregion // AlarmConfigurationObjects


		#region InputAssistant

		/// <summary>
		/// The category methods in this region each map one to one onto their own provider, so
		/// adding a category means adding both an accessor and a bag property.
		/// </summary>
		public static IPOUsInputAssistantCategory CreatePOUsInputAssistantCategory()
		{
			return s_bag.Value.POUsInputAssistantCategoryProvider.Create();
		}

		public static IVariablesInputAssistantCategory CreateVariablesInputAssistantCategory()
		{
			return s_bag.Value.VariablesInputAssistantCategoryProvider.Create();
		}

		public static ISTImplementationKeywordsInputAssistantCategory CreateSTImplementationKeywordsInputAssistantCategory()
		{
			return s_bag.Value.STImplementationKeywordsInputAssistantCategoryProvider.Create();
		}

		public static IConversionOperatorsInputAssistantCategory CreateConversionOperatorsInputAssistantCategory()
		{
			return s_bag.Value.ConversionOperatorsInputAssistantCategoryProvider.Create();
		}

		/// <summary>
		/// The builder and the service below come from independent providers; nothing here connects
		/// one to the other.
		/// </summary>
		public static IIntelliSenseBuilder CreateIntelliSenseBuilder()
		{
			return s_bag.Value.IntelliSenseBuilderProvider.Create();
		}

		public static IInputAssistantService CreateInputAssistantService()
		{
			return s_bag.Value.InputAssistantServiceProvider.Create();
		}

		#endregion // InputAssistant


		#region ObjectManagerUtilities

		/// <summary>
		/// Read from a shared provider, like ObjectMgr below, so repeated reads go through the same
		/// provider's Value.
		/// </summary>
		public static IObjectManagerUtilities3 ObjectMgrUtilities
		{
			get { return s_bag.Value.ObjectMgrUtilitiesProvider.Value; }
		}

		#endregion // ObjectManagerUtilities


		#region Objects

		/// <summary>
		/// Its provider uses InjectSingleInstance with no identifier, so the implementation is
		/// resolved by the interface type alone.
		/// </summary>
		public static IObjectManager8 ObjectMgr
		{
			get { return s_bag.Value.ObjectMgrProvider.Value; }
		}

		/// <summary>
		/// The writer and the reader are resolved from separate providers with different
		/// identifiers. Nothing in this class ties one to the other.
		/// </summary>
		public static IArchiveWriter CreateBinaryArchiveWriter()
		{
			return s_bag.Value.BinaryArchiveWriterProvider.Create();
		}

		public static IArchiveReader CreateBinaryArchiveReader()
		{
			return s_bag.Value.BinaryArchiveReaderProvider.Create();
		}

		#endregion // Objects


		#region Core.Messages

		/// <summary>
		/// Like OptionStorage, Engine and LanguageModelMgr, this is a shared service picked by
		/// interface type, with no identifier.
		/// </summary>
		public static IMessageStorage MessageStorage
		{
			get { return s_bag.Value.MessageStorageProvider.Value; }
		}

		#endregion // Core.Messages


		#region Core.Options

		public static IOptionStorage OptionStorage
		{
			get { return s_bag.Value.OptionStorageProvider.Value; }
		}

		#endregion // Core.Options


		#region IECTextEditor

		public static ISingleLineIECTextEditor CreateSingleLineIECTextEditor()
		{
			return s_bag.Value.SingleLineIECTextEditorProvider.Create();
		}

		#endregion // IECTextEditor


		#region TextList

		/// <summary>
		/// The notifier comes from a shared provider, while CreateTextListRow and
		/// CreateTextListObject use non-shared providers through Create.
		/// </summary>
		public static ITextListObjectChangeNotifier TextListObjectChangeNotifier
		{
			get { return s_bag.Value.TextListObjectChangeNotifierProvider.Value; }
		}

		public static ITextListRow CreateTextListRow()
		{
			return s_bag.Value.TextListRowProvider.Create();
		}

		#endregion // TextList


		#region Engine

		public static IEngine Engine
		{
			get { return s_bag.Value.EngineProvider.Value; }
		}

		#endregion // Engine


		#region ProjectCompare

		/// <summary>
		/// The viewer and the modifications table come from two independent providers, so callers
		/// must request each one.
		/// </summary>
		public static IDiffGenericViewer CreateGenericDiffView()
		{
			return s_bag.Value.GenericDiffViewProvider.Create();
		}

		public static IDiffGenericModificationsTable CreateDiffModificationsTable()
		{
			return s_bag.Value.DiffModificationsTableProvider.Create();
		}

		#endregion // ProjectCompare


		#region LanguageModel

		public static ILanguageModelManager9 LanguageModelMgr
		{
			get { return s_bag.Value.LanguageModelMgrProvider.Value; }
		}

		#endregion // LanguageModel

		#region InfoObjects

		/// <summary>
		/// Backed by a provider that sits next to MessageServiceProvider in the bag's InfoObjects
		/// region.
		/// </summary>
		public static ITextListObject CreateTextListObject()
		{
			return s_bag.Value.TextListObjectProvider.Create();
		}

		#endregion // InfoObjects

		/// <summary>
		/// Lazy with only a factory uses thread-safe, run-once creation, so concurrent first
		/// callers all get one bag. If the constructor throws, Lazy keeps that exception and every
		/// later access throws it again instead of retrying injection.
		/// </summary>
		private static Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => { return new DependencyBag(); });
	}

	/// <summary>
	/// Holds the injected providers. Each public property has an attribute that tells the component
	/// model how to resolve it, and the private setters leave the component model as the only
	/// writer outside this class.
	/// </summary>
	class DependencyBag : IDependencyInjectable
	{
		public DependencyBag()
		{
			// Injection runs inside the constructor, so the bag is filled by the time Lazy hands
			// it to APEnvironment. GetType() passes the exact type whose properties get scanned.
			ComponentModel.Singleton.InjectDependencies(this, GetType());
		}

		#region IDependencyInjectable

		/// <summary>
		/// Required by IDependencyInjectable. It is left empty because the bag does nothing beyond
		/// holding its providers.
		/// </summary>
		public void InjectionComplete()
		{
		}

		#endregion // IDependencyInjectable


		#region Core

		/// <summary>
		/// Injects a proxy rather than the form itself; APEnvironment.FrameForm reads the form
		/// through this proxy on every access.
		/// </summary>
		[InjectFrameForm]
		public IWinFormWrapperProxy FrameFormProxy { get; private set; }

		#endregion // Core


		#region Online

		/// <summary>
		/// With no identifier, the implementation is chosen by interface type. Shared = true goes
		/// with the ISharedSingleInstanceProvider type, whose Value APEnvironment reads.
		/// </summary>
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IOnlineManager> OnlineMgrProvider { get; private set; }

		#endregion // Online


		#region Objects

		/// <summary>
		/// The identifier string picks the implementation; changing it changes what gets resolved.
		/// The property name matters only because APEnvironment refers to it.
		/// </summary>
		[InjectSpecificInstance("{80b00ace-b8b1-454a-83f8-f96f29308ec6}")]
		public ISingleInstanceProvider<IUndoManager> UndoMgrProvider { get; private set; }

		#endregion // Objects


		#region ImagePool

		[InjectSpecificInstance("{9fa073fa-1519-4c3e-9695-624712fc4c88}")]
		public ISingleInstanceProvider<IImagePoolSearcher> ImagePoolSearcherProvider { get; private set; }

		#endregion // ImagePool


		#region Controls

		[InjectSpecificInstance("{a9848e75-e58c-4755-84b1-f669bae221d1}")]
		public ISingleInstanceProvider<ITreeTableViewEditor> ImagePoolItemTreeTableViewEditorProvider { get; private set; }

		[InjectSpecificInstance("{6513193d-388d-4581-8dac-35ae89fddde9}")]
		public ISingleInstanceProvider<ITreeTableViewRenderer> ImagePoolItemTreeTableViewRendererProvider { get; private set; }

		#endregion // Controls


		#region AlarmConfigurationObjects

		/// <summary>
		/// Shared can be combined with a specific identifier. Here it goes with the shared provider
		/// type, so APEnvironment reads Value and never calls Create.
		/// </summary>
		[InjectSpecificInstance("{f6838bcd-cae1-4578-823f-8ce0b12bd9c2}", Shared = true)]
		public ISharedSingleInstanceProvider<IEditorPositionCalculator2> EditorPositionCalculatorProvider { get; private set; }

		[InjectSpecificInstance("{84255286-54ec-4629-81d9-97ce65442b29}")]
		public ISingleInstanceProvider<INullableColor> NullableColorProvider { get; private set; }

		[InjectSpecificInstance("{24db3d30-991e-4330-9002-3d2815bba445}")]
		public ISingleInstanceProvider<IAlarm> AlarmProvider { get; private set; }

		[InjectSpecificInstance("{a8ea5042-02a0-4953-8709-91e7bf1b297e}", Shared = true)]
		public ISharedSingleInstanceProvider<IAlarmNotificationActionFactory> AlarmNotificationActionFactoryProvider { get; private set; }

		[InjectSpecificInstance("{c36504b4-199a-4042-b83a-0b400253c98a}", Shared = true)]
		public ISharedSingleInstanceProvider<IAlarmStateGraphFactory> AlarmStateGraphFactoryProvider { get; private set; }

		/// <summary>
		/// Declared in this region but used by the RuntimeStorage accessor in APEnvironment, as are
		/// CountRecordsLimitProvider and NoLimitProvider below.
		/// </summary>
		[InjectSpecificInstance("{64bf5f12-0bf6-4934-8be1-bc454db759eb}")]
		public ISingleInstanceProvider<IStorageSizeLimit> StorageSizeLimitProvider { get; private set; }

		[InjectSpecificInstance("{9ee2fb53-ba71-45d8-b2ad-edfd743d1513}", Shared = true)]
		public ISharedSingleInstanceProvider<ICallNotifiable> CallNotifiableProvider { get; private set; }

		[InjectSpecificInstance("{9a525753-9044-4495-96c0-d18f11279ae1}")]
		public ISingleInstanceProvider<IAlarmNotifiableFactory> AlarmNotifiableFactoryProvider { get; private set; }

		[InjectSpecificInstance("{74597755-018f-4257-a457-2c597f62cf72}")]
		public ISingleInstanceProvider<IDisplayOptions> DisplayOptionsProvider { get; private set; }

		[InjectSpecificInstance("{09113b45-acb8-4910-8acd-1982334b8ce4}")]
		public ISingleInstanceProvider<ICountRecordsLimit> CountRecordsLimitProvider { get; private set; }

		[InjectSpecificInstance("{928b4c89-ef73-4200-a9a5-3c2743ceb8b1}")]
		public ISingleInstanceProvider<IFileLimit> NoLimitProvider { get; private set; }

		[InjectSpecificInstance("{bd753d0c-3c05-4556-b207-52f8328abd82}")]
		public ISingleInstanceProvider<IObservationTypeFactory> ObservationTypeFactoryProvider { get; private set; }

		#endregion // AlarmConfigurationObjects


		#region InputAssistant

		[InjectSpecificInstance("{d21a3fc9-711a-4446-bc4f-afdb13d4d084}")]
		public ISingleInstanceProvider<IPOUsInputAssistantCategory> POUsInputAssistantCategoryProvider { get; private set; }

		[InjectSpecificInstance("{f769cd81-01ce-4a23-b68f-9da743f87fd5}")]
		public ISingleInstanceProvider<IVariablesInputAssistantCategory> VariablesInputAssistantCategoryProvider { get; private set; }

		[InjectSpecificInstance("{8ce8ae5c-8702-49e1-b826-77e806a95c31}")]
		public ISingleInstanceProvider<ISTImplementationKeywordsInputAssistantCategory> STImplementationKeywordsInputAssistantCategoryProvider { get; private set; }

		[InjectSpecificInstance("{8b56a3e9-657d-4547-831f-fd3f143d9031}")]
		public ISingleInstanceProvider<IConversionOperatorsInputAssistantCategory> ConversionOperatorsInputAssistantCategoryProvider { get; private set; }

		[InjectSpecificInstance("{da319510-d724-48b0-8081-eef7095df53d}")]
		public ISingleInstanceProvider<IIntelliSenseBuilder> IntelliSenseBuilderProvider { get; private set; }

		[InjectSpecificInstance("{d2f02edb-8505-46aa-a9fa-c12b12910f74}")]
		public ISingleInstanceProvider<IInputAssistantService> InputAssistantServiceProvider { get; private set; }

		#endregion // InputAssistant


		#region ObjectManagerUtilities

		/// <summary>
		/// Another shared provider picked by identifier, read through Value by
		/// APEnvironment.ObjectMgrUtilities.
		/// </summary>
		[InjectSpecificInstance("{41892ae0-6612-4007-9931-dd544013765f}", Shared = true)]
		public ISharedSingleInstanceProvider<IObjectManagerUtilities3> ObjectMgrUtilitiesProvider { get; private set; }

		#endregion // ObjectManagerUtilities


		#region Objects

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IObjectManager8> ObjectMgrProvider { get; private set; }

		[InjectSpecificInstance("{09f6e846-4a4c-42b7-a18a-fc6b591081d8}")]
		public ISingleInstanceProvider<IArchiveWriter> BinaryArchiveWriterProvider { get; private set; }

		[InjectSpecificInstance("{fc219efa-ad09-425e-9f61-dd7d291245d0}")]
		public ISingleInstanceProvider<IArchiveReader> BinaryArchiveReaderProvider { get; private set; }

		#endregion // Objects


		#region Core.Messages

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider { get; private set; }

		#endregion // Core.Messages


		#region Core.Options

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

		#endregion // Core.Options


		#region IECTextEditor

		[InjectSpecificInstance("{caa263f7-7301-49c4-8777-36d1300afbb5}")]
		public ISingleInstanceProvider<ISingleLineIECTextEditor> SingleLineIECTextEditorProvider { get; private set; }

		#endregion // IECTextEditor


		#region TextList

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<ITextListObjectChangeNotifier> TextListObjectChangeNotifierProvider { get; private set; }

		[InjectSpecificInstance("{53da1be7-ad25-47c3-b0e8-e26286dad2e0}")]
		public ISingleInstanceProvider<ITextListRow> TextListRowProvider { get; private set; }

		#endregion // TextList


		#region Engine

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }

		#endregion // Engine


		#region ProjectCompare

		[InjectSpecificInstance("{4ab31b8f-5888-43b3-ae11-04940adfb1aa}")]
		public ISingleInstanceProvider<IDiffGenericViewer> GenericDiffViewProvider { get; private set; }

		[InjectSpecificInstance("{4f50d56b-3093-4c7b-840b-5a0f4c5ac66e}")]
		public ISingleInstanceProvider<IDiffGenericModificationsTable> DiffModificationsTableProvider { get; private set; }

		#endregion // ProjectCompare


		#region LanguageModel

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<ILanguageModelManager9> LanguageModelMgrProvider { get; private set; }

		#endregion // LanguageModel
	
		#region InfoObjects

		/// <summary>
		/// Backs APEnvironment.MessageService, which is grouped under Core there. Like the other
		/// identifier-free shared providers, it is resolved by interface type.
		/// </summary>
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IMessageServiceWithKeys> MessageServiceProvider { get; private set; }
		
		[InjectSpecificInstance("{2bef0454-1bd3-412a-ac2c-af0f31dbc40f}")]
		public ISingleInstanceProvider<ITextListObject> TextListObjectProvider { get; private set; }

		#endregion // InfoObjects
	}
}
