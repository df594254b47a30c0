/*
 * Static access point through which the PLCopen XML code reaches platform services and creates
 * project objects, CFC and network elements, properties and factories. Every member goes through
 * one lazily built DependencyBag held in s_bag. The bag is constructed on the first access to any
 * member and reused by all later ones. Service-like members are properties that return a
 * provider's Value, while construction is exposed as Create methods that forward to a provider's
 * Create. Several CFC element kinds come in pairs: a Create method and a Type property for the
 * matching implementation type. The class keeps no other state and needs no set-up call before
 * use.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.PLCopenXML
{
    using System;
    using System.Collections.Generic;
    using _3S.ElreVia.NWLObject;
    using Core = _3S.ElreVia.Core;
    using ApplicationObjectNS = _3S.ElreVia.ApplicationObject;
    using DeviceObjectNS = _3S.ElreVia.DeviceObject;
    using POUObjectNS = _3S.ElreVia.POUObject;
    using CFCObjectNS = _3S.ElreVia.CFCObject;
    using ObjectsNS = _3S.ElreVia.Core.Objects;
    using SFCObjectNS = _3S.ElreVia.SFCObject;
    using DUTObjectNS = _3S.ElreVia.DutObject;
    using GVLObjectNS = _3S.ElreVia.GVLObject;
    using LibManObjectNS = _3S.ElreVia.LibManObject;
    using ActionObjectNS = _3S.ElreVia.ActionObject;
    using ProjectInfoObjectNS = _3S.ElreVia.ProjectInfoObject;
    using PropertyObjectNS = _3S.ElreVia.PropertyObject;
    using TaskConfigNS = _3S.ElreVia.TaskConfig;
    using TransitionObjectNS = _3S.ElreVia.TransitionObject;
    using InterfaceObjectNS = _3S.ElreVia.InterfaceObject;
    using MethodObjectNS = _3S.ElreVia.MethodObject;
    using STObjectNS = _3S.ElreVia.STObject;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    /// <summary>
    /// Static and internal, so it has no instances and is visible only inside this assembly; every
    /// member's only path to its result is the single s_bag field.
    /// </summary>
    internal static class APEnvironment
    {
        /// <summary>
        /// A Lazy&lt;T&gt; built from a factory delegate uses the thread-safe
        /// ExecutionAndPublication mode by default, so even concurrent first calls construct and
        /// publish only one DependencyBag. If the DependencyBag constructor throws, Lazy caches
        /// that exception and rethrows it on each later access, so every member of this class would
        /// then fail the same way.
        /// </summary>
        private static Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => new DependencyBag());


        /// <summary>
        /// Returns whatever the bag's message service provider holds in Value; how that value is
        /// resolved and whether it is shared is up to the provider, and this getter adds only the
        /// indirection.
        /// </summary>
        public static IMessageServiceWithKeys MessageService
        {
            get { return s_bag.Value.MessageServiceProvider.Value; }
        }

        /// <summary>
        /// Reads through two levels, the bag's FrameFormProxy and then its FrameForm, on every
        /// access, so the form is not captured here; a caller keeping the result holds whatever the
        /// proxy returned at that moment.
        /// </summary>
        public static Core.Views.IWinFormWrapper FrameForm { get { return s_bag.Value.FrameFormProxy.FrameForm; } }

        /// <summary>
        /// The profile name comes from the bag's profile information on each read; this class
        /// stores no copy.
        /// </summary>
        public static string ProfileName { get { return s_bag.Value.ProfileInformation.ProfileName; } }

        /// <summary>
        /// Construction members like this one call the provider's Create on each invocation instead
        /// of reading a Value, so callers get the provider's result per call rather than one value
        /// handed out through a property.
        /// </summary>
        public static ApplicationObjectNS.IApplicationObject CreateApplicationObject()
        {
            return s_bag.Value.ApplicationObjectProvider.Create();
        }

        public static DeviceObjectNS.IDeviceManager DeviceMgr
        {
            get { return s_bag.Value.DeviceMgrProvider.Value; }
        }

        public static Core.LanguageModel.ICompilerVersionManager6 CompilerVersionMgr
        {
            get { return s_bag.Value.CompilerVersionMgrProvider.Value; }
        }

        /// <summary>
        /// Served by a provider separate from the one behind CreatePLCopenDeviceExporterFactory
        /// below, and typed to a different interface, so the two results are not interchangeable.
        /// </summary>
        public static IPLCopenDeviceImporterFactory CreatePLCopenDeviceExporterFactoryNew()
        {
            return s_bag.Value.PLCopenDeviceExporterFactoryNewProvider.Create();
        }



        public static DeviceObjectNS.IDeviceExporterFactory CreatePLCopenDeviceExporterFactory()
        {
            return s_bag.Value.PLCopenDeviceExporterFactoryProvider.Create();
        }

        /// <summary>
        /// Persistent GVL objects and plain GVL objects come from separate providers with distinct
        /// return interfaces, IPersistentGVLObject here and IGVLObject in the next method.
        /// </summary>
        public static GVLObjectNS.IPersistentGVLObject CreateVarPersistentObject()
        {
            return s_bag.Value.VarPersistentObjectProvider.Create();
        }

        public static GVLObjectNS.IGVLObject CreateGVLObject()
        {
            return s_bag.Value.GVLObjectProvider.Create();
        }

        public static ProjectInfoObjectNS.IVersion CreateVersionImpl()
        {
            return s_bag.Value.VersionImplProvider.Create();
        }

        public static SFCObjectNS.ISFCImplementationObject CreateSFCImplementationObject()
        {
            return s_bag.Value.SFCImplementationObjectProvider.Create();
        }

        public static SFCObjectNS.ISFCElementFactory CreateSFCElementFactory()
        {
            return s_bag.Value.SFCElementFactoryProvider.Create();
        }

        /// <summary>
        /// The object manager and the language model manager below are typed to numbered interfaces
        /// (IObjectManager13, ILanguageModelManager17); callers see only the members those
        /// interfaces declare.
        /// </summary>
        public static Core.Objects.IObjectManager13 ObjectMgr
        {
            get { return s_bag.Value.ObjectMgrProvider.Value; }
        }

        public static Core.LanguageModel.ILanguageModelManager17 LanguageModelMgr
        {
            get { return s_bag.Value.LanguageModelMgrProvider.Value; }
        }

        public static LibManObjectNS.ILibManObject CreateLibManObject()
        {
            return s_bag.Value.LibManObjectProvider.Create();
        }

        public static Core.Objects.IDocumentationProperty CreateDocumentationProperty()
        {
            return s_bag.Value.DocumentationPropertyProvider.Create();
        }

        public static POUObjectNS.IPOUObject CreatePOUObject()
        {
            return s_bag.Value.POUObjectProvider.Create();
        }

        /// <summary>
        /// Uses its own provider and returns IPOUObject3 rather than the IPOUObject of
        /// CreatePOUObject, so code needing IPOUObject3 members must obtain the object through this
        /// method.
        /// </summary>
        public static POUObjectNS.IPOUObject3 CreatePOUObjectCheckFunction()
        {
            return s_bag.Value.POUObjectCheckFunctionProvider.Create();
        }

        public static IFolderObject CreateFolderObject()
        {
            return s_bag.Value.FolderObjectProvider.Create();
        }

        public static TransitionObjectNS.ITransitionObject CreateTransitionObject()
        {
            return s_bag.Value.TransitionObjectProvider.Create();
        }

        public static IMessageStorage MessageStorage
        {
            get { return s_bag.Value.MessageStorageProvider.Value; }
        }

        public static PropertyObjectNS.IPropertyObject CreatePropertyObject()
        {
            return s_bag.Value.PropertyObjectProvider.Create();
        }

        public static PropertyObjectNS.IInterfacePropertyObject CreateInterfacePropertyObject()
        {
            return s_bag.Value.InterfacePropertyObjectProvider.Create();
        }

        public static PropertyObjectNS.IInterfacePropertyAccessorObject CreateInterfacePropertyAccessorObject()
        {
            return s_bag.Value.InterfacePropertyAccessorObjectProvider.Create();
        }

        public static PropertyObjectNS.IPropertyAccessorObject CreatePropertyAccessorObject()
        {
            return s_bag.Value.PropertyAccessorObjectProvider.Create();
        }

        public static STObjectNS.ISTImplementationObject CreateSTImplementationObject()
        {
            return s_bag.Value.STImplementationObjectProvider.Create();
        }

        public static InterfaceObjectNS.IInterfaceObject CreateInterfaceObject()
        {
            return s_bag.Value.InterfaceObjectProvider.Create();
        }

        public static CFCObjectNS.ICFCImplementationObject CreateCFCImplementationObject()
        {
            return s_bag.Value.CFCImplementationObjectProvider.Create();
        }

        /// <summary>
        /// Page-oriented CFC implementations share the ICFCImplementationObject return type with
        /// CreateCFCImplementationObject but come from a separate provider, so the method the
        /// caller picks is what selects the variant.
        /// </summary>
        public static CFCObjectNS.ICFCImplementationObject CreateCFCPageOrientedImplementationObject()
        {
            return s_bag.Value.CFCPageOrientedImplementationObjectProvider.Create();
        }

        public static CFCObjectNS.ICFCElement CreateCFCInputElement()
        {
            return s_bag.Value.CFCInputElementProvider.Create();
        }

        /// <summary>
        /// Each CFC element kind here pairs a Create method with a Type property read from the
        /// bag's matching type info, giving callers the implementation type without creating an
        /// element. Input, output, box, jump, label, return, composer, selector, comment and both
        /// connection marks follow this pattern.
        /// </summary>
        public static Type CFCInputElementType
        {
            get { return s_bag.Value.CFCInputElementTypeInfo.Type; }
        }

        public static CFCObjectNS.ICFCElement CreateCFCOutputElement()
        {
            return s_bag.Value.CFCOutputElementProvider.Create();
        }

        public static Type CFCOutputElementType
        {
            get { return s_bag.Value.CFCOutputElementTypeInfo.Type; }
        }

        public static CFCObjectNS.ICFCElement CreateCFCBoxElement()
        {
            return s_bag.Value.CFCBoxElementProvider.Create();
        }

        public static Type CFCBoxElementType
        {
            get { return s_bag.Value.CFCBoxElementTypeInfo.Type; }
        }

        public static CFCObjectNS.ICFCElement CreateCFCJumpElement()
        {
            return s_bag.Value.CFCJumpElementProvider.Create();
        }

        public static Type CFCJumpElementType
        {
            get { return s_bag.Value.CFCJumpElementTypeInfo.Type; }
        }

        public static CFCObjectNS.ICFCElement CreateCFCLabelElement()
        {
            return s_bag.Value.CFCLabelElementProvider.Create();
        }

        public static Type CFCLabelElementType
        {
            get { return s_bag.Value.CFCLabelElementTypeInfo.Type; }
        }

        public static CFCObjectNS.ICFCElement CreateCFCReturnElement()
        {
            return s_bag.Value.CFCReturnElementProvider.Create();
        }

        public static Type CFCReturnElementType
        {
            get { return s_bag.Value.CFCReturnElementTypeInfo.Type; }
        }

        public static CFCObjectNS.ICFCElement CreateCFCComposerElement()
        {
            return s_bag.Value.CFCComposerElementProvider.Create();
        }

        public static Type CFCComposerElementType
        {
            get { return s_bag.Value.CFCComposerElementTypeInfo.Type; }
        }

        public static CFCObjectNS.ICFCElement CreateCFCSelectorElement()
        {
            return s_bag.Value.CFCSelectorElementProvider.Create();
        }

        public static Type CFCSelectorElementType
        {
            get { return s_bag.Value.CFCSelectorElementTypeInfo.Type; }
        }

        public static CFCObjectNS.ICFCElement CreateCFCCommentElement()
        {
            return s_bag.Value.CFCCommentElementProvider.Create();
        }

        public static Type CFCCommentElementType
        {
            get { return s_bag.Value.CFCCommentElementTypeInfo.Type; }
        }

        /// <summary>
        /// All four pin methods return ICFCPin, so the pin kind (input, input with set/reset,
        /// output, in-out) is fixed only by which method is called and which provider it reaches.
        /// </summary>
        public static CFCObjectNS.ICFCPin CreateCFCInputPin()
        {
            return s_bag.Value.CFCInputPinProvider.Create();
        }

        public static CFCObjectNS.ICFCPin CreateCFCInputPinWithSetReset()
        {
            return s_bag.Value.CFCInputPinWithSetResetProvider.Create();
        }

        public static CFCObjectNS.ICFCPin CreateCFCOutputPin()
        {
            return s_bag.Value.CFCOutputPinProvider.Create();
        }

        public static CFCObjectNS.ICFCPin CreateCFCInOutPin()
        {
            return s_bag.Value.CFCInOutPinProvider.Create();
        }

        public static CFCObjectNS.ICFCText CreateCFCText()
        {
            return s_bag.Value.CFCTextProvider.Create();
        }

        public static CFCObjectNS.ICFCConnection CreateCFCConnection()
        {
            return s_bag.Value.CFCConnectionProvider.Create();
        }

        /// <summary>
        /// Source connection marks are created as ICFCElement, like boxes and labels, with their
        /// Type property following CreateCFCPage; the sink mark below uses the same pairing.
        /// </summary>
        public static CFCObjectNS.ICFCElement CreateCFCSourceConnectionMark()
        {
            return s_bag.Value.CFCSourceConnectionMarkProvider.Create();
        }

        /// <summary>
        /// Pages come from their own provider and are typed ICFCPage, apart from the element and
        /// pin factories around them.
        /// </summary>
        public static CFCObjectNS.ICFCPage CreateCFCPage()
        {
            return s_bag.Value.CFCPageProvider.Create();
        }

        public static Type CFCSourceConnectionMarkType
        {
            get { return s_bag.Value.CFCSourceConnectionMarkTypeInfo.Type; }
        }

        public static CFCObjectNS.ICFCElement CreateCFCSinkConnectionMark()
        {
            return s_bag.Value.CFCSinkConnectionMarkProvider.Create();
        }

        public static Type CFCSinkConnectionMarkType
        {
            get { return s_bag.Value.CFCSinkConnectionMarkTypeInfo.Type; }
        }


        /// <summary>
        /// Like the other Value-backed properties, this hands out the provider's value as it is;
        /// nothing is checked or stored in this class.
        /// </summary>
        public static IOptionStorage OptionStorage
        {
            get { return s_bag.Value.OptionStorageProvider.Value; }
        }

        public static TaskConfigNS.ITaskConfigObject CreateTaskConfigObject()
        {
            return s_bag.Value.TaskConfigObjectProvider.Create();
        }

        public static ActionObjectNS.IActionObject CreateActionObject()
        {
            return s_bag.Value.ActionObjectProvider.Create();
        }

        public static MethodObjectNS.IInterfaceMethodObject CreateInterfaceMethodObject()
        {
            return s_bag.Value.InterfaceMethodObjectProvider.Create();
        }

        public static MethodObjectNS.IPOUMethodObject CreatePOUMethodObject()
        {
            return s_bag.Value.POUMethodObjectProvider.Create();
        }

        public static DUTObjectNS.IDUTObject CreateDUTObject()
        {
            return s_bag.Value.DUTObjectProvider.Create();
        }

        public static ProjectInfoObjectNS.IProjectInfoObject3 CreateProjectInfoObject()
        {
            return s_bag.Value.ProjectInfoObjectProvider.Create();
        }

        /// <summary>
        /// Flags, operands, IL statements, box-tree nodes, networks and the NWL objects that follow
        /// each come from a differently named provider in the bag, and each call forwards straight
        /// to that provider's Create.
        /// </summary>
        public static IFlags2 CreateFlags()
        {
            return s_bag.Value.FlagsProvider.Create();
        }

        public static IOperand CreateOperand()
        {
            return s_bag.Value.OperandProvider.Create();
        }

        public static IILStatement CreateILStatement()
        {
            return s_bag.Value.ILStatementProvider.Create();
        }

        public static IBoxTreeOperand CreateBoxTreeOperand()
        {
            return s_bag.Value.BoxTreeOperandProvider.Create();
        }

        public static IBoxTreeAssign CreateBoxTreeAssign()
        {
            return s_bag.Value.BoxTreeAssignProvider.Create();
        }

        public static IBoxTreeBox CreateBoxTreeBox()
        {
            return s_bag.Value.BoxTreeBoxProvider.Create();
        }

        public static IBoxTreeDemux CreateBoxTreeDemux()
        {
            return s_bag.Value.BoxTreeDemuxProvider.Create();
        }

        public static IBoxTreeTerminator CreateBoxTreeTerminator()
        {
            return s_bag.Value.BoxTreeTerminatorProvider.Create();
        }

        public static INetwork CreateNetwork()
        {
            return s_bag.Value.NetworkProvider.Create();
        }

        public static INWLElementExplorer CreateElementExplorer()
        {
            return s_bag.Value.ElementExplorerProvider.Create();
        }

        public static INWLImplementationObject CreateNWLImplementationObject()
        {
            return s_bag.Value.NWLImplementationObjectProvider.Create();
        }

        /// <summary>
        /// TypeProviderProvider is the bag's provider for INWLTypeProvider instances, so this
        /// returns what its Create yields, not the provider object itself.
        /// </summary>
        public static INWLTypeProvider CreateTypeProvider()
        {
            return s_bag.Value.TypeProviderProvider.Create();
        }

        /// <summary>
        /// Typed IEngine3 and read from the provider's Value, in the same way as the other shared
        /// services above.
        /// </summary>
        public static IEngine3 Engine { get { return s_bag.Value.EngineProvider.Value; } }

        public static TaskConfigNS.ITaskObject CreateTaskObject()
        {
            return s_bag.Value.TaskObjectProvider.Create();
        }

        public static IBuildProperty CreateBuildProperty()
        {
            return s_bag.Value.BuildPropertyProvider.Create();
        }

        /// <summary>
        /// Forwards straight to the provider's Create with no exception handling or null check in
        /// this method; what the caller receives when no SIL2 property can be built is decided
        /// entirely by the provider.
        /// </summary>
        public static IObjectProperty TryCreateSIL2ObjectProperty()
        {
            return s_bag.Value.SIL2ObjectPropertyProvider.Create();
        }

        /// <summary>
        /// The EVL variant forwards in the same way and returns the same IObjectProperty type, but
        /// from a separate provider.
        /// </summary>
        public static IObjectProperty TryCreateSIL2EVLObjectProperty()
        {
            return s_bag.Value.SIL2EVLObjectPropertyProvider.Create();
        }

        public static SFCObjectNS.ISFCProperty2 CreateSFCSettingsProperty()
        {
            return s_bag.Value.SFCSettingsPropertyProvider.Create();
        }

        public static ISTSnippet CreateSTSnippet()
        {
            return s_bag.Value.STSnippetProvider.Create();
        }

        public static DeviceObjectNS.IDeviceRepository DeviceRepository
        {
            get { return s_bag.Value.DeviceRepositoryProvider.Value; }
        }

        /// <summary>
        /// The add-data providers and, below, the readers are exposed as IEnumerable values taken
        /// from the bag as held, so any enumeration work happens each time the caller iterates.
        /// </summary>
        public static IEnumerable<IPLCopenXMLAddDataProvider> PLCopenXMLAddDataProviders
        {
            get { return s_bag.Value.PLCopenXMLAddDataProvidersProvider.Value; }
        }

        public static IEnumerable<IPLCopenXMLAddDataReader> PLCopenXMLAddDataReaders
        {
            get { return s_bag.Value.PLCopenXMLAddDataReadersProvider.Value; }
        }

        /// <summary>
        /// The only member taking an argument: the type Guid is passed to the bag's
        /// AnyCustomPLCopenXMLObjectProvider.TryCreate, which decides which custom object, if any,
        /// matches, and its result is returned unchecked.
        /// </summary>
        public static ICustomPLCopenXMLObject TryCreateCustomPLCopenXMLObject(Guid typeGuid)
        {
            return s_bag.Value.AnyCustomPLCopenXMLObjectProvider.TryCreate(typeGuid);
        }

        /// <summary>
        /// Hidden object adorners are exposed like the add-data collections, as an enumerable read
        /// from the provider's Value.
        /// </summary>
        public static IEnumerable<IHiddenObjectAdorner> HiddenObjectAdorners
        {
            get { return s_bag.Value.HiddenObjectAdornersProvider.Value; }
        }
    }
}
