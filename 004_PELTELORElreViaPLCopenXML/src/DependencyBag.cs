/*
 * Collects, in one object, the providers for the platform services, project object kinds and CFC,
 * network and SFC elements that the PLCopenXML code uses. The constructor hands the new instance
 * and its runtime type to the component model's singleton injector, which fills the
 * attribute-marked properties. Their setters are private and nothing in the class assigns them, so
 * that call is the only route by which they get values. InjectionComplete, required by
 * IDependencyInjectable, has an empty body, so no extra work follows the injection. Consumers
 * create a bag and read providers from its properties; the bag holds no other state.
 */
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.DeviceObject;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// The properties come in a few shapes. Most carry InjectSpecificInstance with an identifier
    /// string and are typed ISingleInstanceProvider. Service-style members carry
    /// InjectSingleInstance(Shared = true) and are typed ISharedSingleInstanceProvider. Some CFC
    /// members have a matching InjectSpecificTypeInformation partner. A few at the end use
    /// frame-form, profile, multiple-instance or any-instance injection. A new member needs both
    /// the right attribute and a matching property type.
    /// </summary>
    internal class DependencyBag : IDependencyInjectable
    {
        /// <summary>
        /// Construction is the whole setup step: once the constructor returns, the injection call
        /// has run, and nothing else in the class fills the properties.
        /// </summary>
        public DependencyBag()
        {
            // GetType() gives the runtime type of the instance rather than a fixed
            // typeof(DependencyBag), and that type is passed along with the instance to the
            // injector. Because this runs inside the constructor, whatever it sets is in place
            // before the creator first sees the bag.
            _3S.ElreVia.Core.ComponentModel.ComponentModel.Singleton.InjectDependencies(this, GetType());
        }

        /// <summary>
        /// The empty body means any post-injection checks or derived setup would have to be added
        /// here; at present nothing depends on it.
        /// </summary>
        public void InjectionComplete()
        {
        }

        /// <summary>
        /// The identifier string in InjectSpecificInstance selects one implementation, and the
        /// property's generic argument is the interface that callers work with through the
        /// provider. The identifier and the interface must correspond, or the provider cannot serve
        /// that interface.
        /// </summary>
        [InjectSpecificInstance("{639b491f-5557-464c-af91-1471bac9f549}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.ApplicationObject.IApplicationObject> ApplicationObjectProvider { get; private set; }
        /// <summary>
        /// No identifier is given here, so the instance is chosen by the interface type alone.
        /// Shared = true goes together with the ISharedSingleInstanceProvider property type, and
        /// the same pairing is used for every shared single-instance member below.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public _3S.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider<_3S.ElreVia.DeviceObject.IDeviceManager> DeviceMgrProvider { get; private set; }
        /// <summary>
        /// This is a shared service provider. It follows the same attribute-and-type pairing as the
        /// device manager above, so it is resolved by interface type rather than by identifier.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public _3S.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider<_3S.ElreVia.Core.LanguageModel.ICompilerVersionManager6> CompilerVersionMgrProvider { get; private set; }

        /// <summary>
        /// The property type is IPLCopenDeviceImporterFactory, while the next member uses
        /// IDeviceExporterFactory. The two are bound to different identifiers, so each resolves
        /// independently of the other.
        /// </summary>
        [InjectSpecificInstance("{ba96d5df-9f29-43f3-b5bd-4c613474d548}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<IPLCopenDeviceImporterFactory> PLCopenDeviceExporterFactoryNewProvider { get; private set; }

        [InjectSpecificInstance("{034ef58e-3556-48c3-a4ff-38b0b25125c0}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.DeviceObject.IDeviceExporterFactory> PLCopenDeviceExporterFactoryProvider { get; private set; }

        [InjectSpecificInstance("{261bd6e6-249c-4232-bb6f-84c2fbeef430}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.GVLObject.IPersistentGVLObject> VarPersistentObjectProvider { get; private set; }

        [InjectSpecificInstance("{ffbfa93a-b94d-45fc-a329-229860183b1d}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.GVLObject.IGVLObject> GVLObjectProvider { get; private set; }

        [InjectSpecificInstance("{78562ae7-5a2e-4542-9033-c5c093009235}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.ProjectInfoObject.IVersion> VersionImplProvider { get; private set; }

        [InjectSpecificInstance("{74f81948-1328-492c-b6c1-a9ea72048b28}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.SFCObject.ISFCImplementationObject> SFCImplementationObjectProvider { get; private set; }

        [InjectSpecificInstance("{bab5042c-f193-4f33-8783-01175f3b3267}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.SFCObject.ISFCElementFactory> SFCElementFactoryProvider { get; private set; }

        /// <summary>
        /// The object manager provider is shared and is chosen by its interface type,
        /// IObjectManager13, without an identifier.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public _3S.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider<_3S.ElreVia.Core.Objects.IObjectManager13> ObjectMgrProvider { get; private set; }

        [InjectSpecificInstance("{adb5cb65-8e1d-4a00-b70a-375ea27582f3}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.LibManObject.ILibManObject> LibManObjectProvider { get; private set; }

        [InjectSpecificInstance("{613c3058-08e8-47fc-a572-4b88d0c9ffc8}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.Core.Objects.IDocumentationProperty> DocumentationPropertyProvider { get; private set; }

        /// <summary>
        /// These two POU members use different identifiers and different interfaces. The second
        /// exposes the more specific IPOUObject3, so callers pick the variant by choosing the
        /// property.
        /// </summary>
        [InjectSpecificInstance("{6f9dac99-8de1-4efc-8465-68ac443b7d08}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.POUObject.IPOUObject> POUObjectProvider { get; private set; }        

        [InjectSpecificInstance("{C3FC9989-E24B-4002-A2C7-827A0A2595F4}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.POUObject.IPOUObject3> POUObjectCheckFunctionProvider { get; private set; }        

        [InjectSpecificInstance("{738bea1e-99bb-4f04-90bb-a7a567e74e3a}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.Core.Objects.IFolderObject> FolderObjectProvider { get; private set; }
        
        [InjectSpecificInstance("{a10c6218-cb94-436f-91c6-e1652575253d}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.TransitionObject.ITransitionObject> TransitionObjectProvider { get; private set; }

        /// <summary>
        /// The message storage provider is shared and is resolved by interface type alone.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public _3S.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider<_3S.ElreVia.Core.Messages.IMessageStorage> MessageStorageProvider { get; private set; }

        /// <summary>
        /// This member and the next are bound to the same identifier but expose different
        /// interfaces, IPropertyObject and IInterfacePropertyObject. Changing one identifier
        /// without the other would split them onto different implementations.
        /// </summary>
        [InjectSpecificInstance("{5a3b8626-d3e9-4f37-98b5-66420063d91e}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.PropertyObject.IPropertyObject> PropertyObjectProvider { get; private set; }

        [InjectSpecificInstance("{5a3b8626-d3e9-4f37-98b5-66420063d91e}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.PropertyObject.IInterfacePropertyObject> InterfacePropertyObjectProvider { get; private set; }

        /// <summary>
        /// This accessor member and the one below use separate identifiers, unlike the two
        /// property-object members above, which share one.
        /// </summary>
        [InjectSpecificInstance("{28747452-a93d-4b34-8d05-d2c6018edd7d}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.PropertyObject.IInterfacePropertyAccessorObject> InterfacePropertyAccessorObjectProvider { get; private set; }

        [InjectSpecificInstance("{792f2eb6-721e-4e64-ba20-bc98351056db}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.PropertyObject.IPropertyAccessorObject> PropertyAccessorObjectProvider { get; private set; }

        [InjectSpecificInstance("{3b83b776-fb25-43b8-99f2-3c507c9143fc}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.STObject.ISTImplementationObject> STImplementationObjectProvider { get; private set; }

        [InjectSpecificInstance("{6654496c-404d-479a-aad2-8551054e5f1e}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.InterfaceObject.IInterfaceObject> InterfaceObjectProvider { get; private set; }

        [InjectSpecificInstance("{085afe48-c5d8-4ea5-ab0d-b35701fa6009}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.ProjectInfoObject.IProjectInfoObject3> ProjectInfoObjectProvider { get; private set; }

        /// <summary>
        /// Both CFC implementation providers expose ICFCImplementationObject and differ only in
        /// their identifier. The property name is therefore the only thing that tells a caller
        /// which of the two it gets.
        /// </summary>
        [InjectSpecificInstance("{32d3375e-c010-41e2-9e43-b2fbf4f2b374}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCImplementationObject> CFCImplementationObjectProvider { get; private set; }

        [InjectSpecificInstance("{30124A67-851D-45EB-873A-0374FA1CFA68}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCImplementationObject> CFCPageOrientedImplementationObjectProvider { get; private set; }

        /// <summary>
        /// Each CFC element kind from here on has a provider and a type-information member that
        /// repeat the same identifier. When an identifier is edited, both members of the pair must
        /// be kept in step.
        /// </summary>
        [InjectSpecificInstance("{d51129f5-df27-4886-99d1-c564d2e2c1f6}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCInputElementProvider { get; private set; }

        /// <summary>
        /// Type information is injected as a plain ISpecificTypeInformation value rather than as a
        /// provider. It is bound to the same identifier as the input element provider just above.
        /// </summary>
        [InjectSpecificTypeInformation("{d51129f5-df27-4886-99d1-c564d2e2c1f6}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCInputElementTypeInfo { get; private set; }

        [InjectSpecificInstance("{8d9e2b78-3efe-4fe4-8160-f3a7381ddd8f}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCOutputElementProvider { get; private set; }

        [InjectSpecificTypeInformation("{8d9e2b78-3efe-4fe4-8160-f3a7381ddd8f}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCOutputElementTypeInfo { get; private set; }

        [InjectSpecificInstance("{f5becf35-b1f3-4274-b411-81d4b63a1516}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCBoxElementProvider { get; private set; }

        [InjectSpecificTypeInformation("{f5becf35-b1f3-4274-b411-81d4b63a1516}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCBoxElementTypeInfo { get; private set; }

        [InjectSpecificInstance("{404fa8fc-32e0-49d9-b784-1152d85ce7b3}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCJumpElementProvider { get; private set; }

        [InjectSpecificTypeInformation("{404fa8fc-32e0-49d9-b784-1152d85ce7b3}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCJumpElementTypeInfo { get; private set; }

        [InjectSpecificInstance("{0ed44292-0b2c-49ee-b8bf-907ddca2abd0}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCLabelElementProvider { get; private set; }

        [InjectSpecificTypeInformation("{0ed44292-0b2c-49ee-b8bf-907ddca2abd0}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCLabelElementTypeInfo { get; private set; }

        [InjectSpecificInstance("{b3224749-f9d1-4135-a0db-010f406d1105}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCReturnElementProvider { get; private set; }

        [InjectSpecificTypeInformation("{b3224749-f9d1-4135-a0db-010f406d1105}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCReturnElementTypeInfo { get; private set; }

        [InjectSpecificInstance("{a4751422-6e5b-4ae2-a4e0-8fff1adc15a8}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCComposerElementProvider { get; private set; }

        [InjectSpecificTypeInformation("{a4751422-6e5b-4ae2-a4e0-8fff1adc15a8}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCComposerElementTypeInfo { get; private set; }

        [InjectSpecificInstance("{f7f87748-4e00-446f-a611-911d09ba7bcc}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCSelectorElementProvider { get; private set; }

        [InjectSpecificTypeInformation("{f7f87748-4e00-446f-a611-911d09ba7bcc}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCSelectorElementTypeInfo { get; private set; }

        [InjectSpecificInstance("{3487d131-7fd4-48ac-9e99-9e275c3b8ff8}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCCommentElementProvider { get; private set; }

        [InjectSpecificTypeInformation("{3487d131-7fd4-48ac-9e99-9e275c3b8ff8}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCCommentElementTypeInfo { get; private set; }

        /// <summary>
        /// The four pin providers below all expose ICFCPin. Only their identifiers separate plain
        /// input, input with set/reset, output and in-out pins.
        /// </summary>
        [InjectSpecificInstance("{c994f6e0-311a-4a1c-bc38-75fe34892406}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCPin> CFCInputPinProvider { get; private set; }

        [InjectSpecificInstance("{5c3476a8-05c5-430e-861c-9cfa51d68ca8}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCPin> CFCInputPinWithSetResetProvider { get; private set; }

        [InjectSpecificInstance("{65582d84-cf18-4ca0-be59-bf5a3d00b8f8}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCPin> CFCOutputPinProvider { get; private set; }

        [InjectSpecificInstance("{1570565e-4cd5-490e-9211-f9985790d5db}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCPin> CFCInOutPinProvider { get; private set; }

        [InjectSpecificInstance("{72f2b13f-5349-4a8a-bbe6-2bccf3f42179}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCText> CFCTextProvider { get; private set; }

        /// <summary>
        /// The connection provider exposes ICFCConnection, a different interface from the element
        /// and pin providers around it.
        /// </summary>
        [InjectSpecificInstance("{5ae2e111-ecff-4a21-b647-2d4da63f8db7}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCConnection> CFCConnectionProvider { get; private set; }

        /// <summary>
        /// The source connection mark's type-information partner sits below CFCPageProvider rather
        /// than directly after it. The pairing is made by the matching identifier, not by where the
        /// member appears in the file.
        /// </summary>
        [InjectSpecificInstance("{cfa51168-a508-4d4f-a62d-d65bd44a895b}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCSourceConnectionMarkProvider { get; private set; }

        /// <summary>
        /// The page provider exposes ICFCPage and has no type-information partner.
        /// </summary>
        [InjectSpecificInstance("{CCD3E0F5-8AE3-4237-8D37-0CF1C2D18184}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCPage> CFCPageProvider { get; private set; }

        /// <summary>
        /// This identifier matches CFCSourceConnectionMarkProvider above, so the two members
        /// describe the same element kind.
        /// </summary>
        [InjectSpecificTypeInformation("{cfa51168-a508-4d4f-a62d-d65bd44a895b}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCSourceConnectionMarkTypeInfo { get; private set; }

        /// <summary>
        /// The sink connection mark follows the usual provider-then-type-information order, and
        /// both of its members share one identifier.
        /// </summary>
        [InjectSpecificInstance("{9e94943e-4951-4da7-a4e2-1f1bb71a6228}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.CFCObject.ICFCElement> CFCSinkConnectionMarkProvider { get; private set; }

        [InjectSpecificTypeInformation("{9e94943e-4951-4da7-a4e2-1f1bb71a6228}")]
        public _3S.ElreVia.Core.ComponentModel.ISpecificTypeInformation CFCSinkConnectionMarkTypeInfo { get; private set; }

        /// <summary>
        /// The type name is written unqualified here, while most members spell it out in full. The
        /// using directive for _3S.ElreVia.Core.ComponentModel makes this the same interface as
        /// elsewhere in the file.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<_3S.ElreVia.Core.Options.IOptionStorage> OptionStorageProvider { get; private set; }

        [InjectSpecificInstance("{ae1de277-a207-4a28-9efb-456c06bd52f3}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.TaskConfig.ITaskConfigObject> TaskConfigObjectProvider { get; private set; }

        [InjectSpecificInstance("{8ac092e5-3128-4e26-9e7e-11016c6684f2}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.ActionObject.IActionObject> ActionObjectProvider { get; private set; }

        [InjectSpecificInstance("{f89f7675-27f1-46b3-8abb-b7da8e774ffd}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.MethodObject.IInterfaceMethodObject> InterfaceMethodObjectProvider { get; private set; }

        [InjectSpecificInstance("{f8a58466-d7f6-439f-bbb8-d4600e41d099}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.MethodObject.IPOUMethodObject> POUMethodObjectProvider { get; private set; }

        [InjectSpecificInstance("{2db5746d-d284-4425-9f7f-2663a34b0ebc}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.DutObject.IDUTObject> DUTObjectProvider { get; private set; }

        /// <summary>
        /// The network-language members from here to TypeProviderProvider all use
        /// InjectSpecificInstance, each with its own identifier. They cover flags, operands, IL
        /// statements, box-tree nodes, networks, the element explorer, the implementation object
        /// and the type provider.
        /// </summary>
        [InjectSpecificInstance("{668066f2-6069-46b3-8962-8db8d13d7db2}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.IFlags2> FlagsProvider { get; private set; }

        [InjectSpecificInstance("{c9b2f165-48a2-4a45-8326-3952d8a3d708}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.IOperand> OperandProvider { get; private set; }

        [InjectSpecificInstance("{6a53a656-0ed2-439d-9798-f11da86e9f5e}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.IILStatement> ILStatementProvider { get; private set; }

        /// <summary>
        /// The five box-tree providers each expose a different interface (operand, assign, box,
        /// demux, terminator), so no two of them can be swapped for one another.
        /// </summary>
        [InjectSpecificInstance("{9de7f100-1b87-424c-a62e-45b0cfc85ed2}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.IBoxTreeOperand> BoxTreeOperandProvider { get; private set; }

        [InjectSpecificInstance("{9873c309-1f09-4ebf-9078-42d8057ef11b}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.IBoxTreeAssign> BoxTreeAssignProvider { get; private set; }

        [InjectSpecificInstance("{acfc6f68-8e3a-4af5-bf81-3dd512095a46}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.IBoxTreeBox> BoxTreeBoxProvider { get; private set; }

        [InjectSpecificInstance("{b1d55618-017c-4bc5-990a-55c2f27d9d3a}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.IBoxTreeDemux> BoxTreeDemuxProvider { get; private set; }

        [InjectSpecificInstance("{5f9848d3-568d-4cc5-9e31-8e28e9607ff1}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.IBoxTreeTerminator> BoxTreeTerminatorProvider { get; private set; }

        [InjectSpecificInstance("{d9a99d73-b633-47db-b876-a752acb25871}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.INetwork> NetworkProvider { get; private set; }

        [InjectSpecificInstance("{16114a4a-45cc-4888-a6e3-858c45812c30}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.INWLElementExplorer> ElementExplorerProvider { get; private set; }

        [InjectSpecificInstance("{25e509de-33d4-4447-93f8-c9e4ea381c8b}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.INWLImplementationObject> NWLImplementationObjectProvider { get; private set; }

        [InjectSpecificInstance("{476e7a2e-5867-46df-86b3-c12a944bcddc}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.INWLTypeProvider> TypeProviderProvider { get; private set; }

        /// <summary>
        /// The engine is a shared service like the managers above and is resolved by interface type
        /// without an identifier.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public _3S.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider<_3S.ElreVia.Core.IEngine3> EngineProvider { get; private set; }

        [InjectSpecificInstance("{98a2708a-9b18-4f31-82ed-a1465b24fa2d}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.TaskConfig.ITaskObject> TaskObjectProvider { get; private set; }

        /// <summary>
        /// A blank line separates the attribute from the property. The attribute still applies to
        /// the property that follows it.
        /// </summary>
        [InjectSpecificInstance("{24568a24-c491-472c-a21f-ee5d33859fab}")]

        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.Core.LanguageModel.IBuildProperty> BuildPropertyProvider { get; private set; }

        /// <summary>
        /// This member is flagged Optional, which the other specific-instance members are not, so
        /// code reading it should check for a value before use instead of assuming one was filled.
        /// </summary>
        [InjectSpecificInstance("{659f0db8-8ca1-4ff8-b10b-78f7051a8139}", Optional = true)]

        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.Core.Objects.IObjectProperty> SIL2ObjectPropertyProvider { get; private set; }

        /// <summary>
        /// This member is also flagged Optional and exposes the same interface, IObjectProperty, as
        /// the member above. The two differ only by identifier.
        /// </summary>
        [InjectSpecificInstance("{0FC3AA33-C9BF-436A-B5E4-FCD0CCB10D58}", Optional = true)]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.Core.Objects.IObjectProperty> SIL2EVLObjectPropertyProvider { get; private set; }

        /// <summary>
        /// The SFC settings provider exposes ISFCProperty2 and, unlike the two object-property
        /// members above, is not flagged Optional.
        /// </summary>
        [InjectSpecificInstance("{58548D2C-F1B1-453d-9195-66C94E2A3AE0}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.SFCObject.ISFCProperty2> SFCSettingsPropertyProvider { get; private set; }
 
        [InjectSpecificInstance("{b2131366-6917-4304-87a9-64c0585560a8}")]
        public _3S.ElreVia.Core.ComponentModel.ISingleInstanceProvider<_3S.ElreVia.NWLObject.ISTSnippet> STSnippetProvider { get; private set; }

        /// <summary>
        /// The language model manager is a shared provider and, like OptionStorageProvider, names
        /// its provider type without the namespace prefix.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<_3S.ElreVia.Core.LanguageModel.ILanguageModelManager17> LanguageModelMgrProvider { get; private set; }


        /// <summary>
        /// The device repository is resolved as a shared single instance, separately from the
        /// device manager provider near the top.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public _3S.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider<_3S.ElreVia.DeviceObject.IDeviceRepository> DeviceRepositoryProvider { get; private set; }


        /// <summary>
        /// The message service is a shared provider distinct from MessageStorageProvider. Each is
        /// bound to its own interface type.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public _3S.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider<_3S.ElreVia.Core.IMessageServiceWithKeys> MessageServiceProvider { get; private set; }

        /// <summary>
        /// The frame form arrives through its own attribute, and the property holds the wrapper
        /// proxy itself rather than a provider to call.
        /// </summary>
        [InjectFrameForm]
        public _3S.ElreVia.Core.ComponentModel.IWinFormWrapperProxy FrameFormProxy { get; private set; }

        /// <summary>
        /// The active profile is also injected directly as an IProfileInformation value, with no
        /// provider indirection.
        /// </summary>
        [InjectActiveProfile]
        public _3S.ElreVia.Core.ComponentModel.IProfileInformation ProfileInformation { get; private set; }

        /// <summary>
        /// Multiple-instance injection gathers every matching IPLCopenXMLAddDataProvider into one
        /// provider. With Optional = true, callers should be ready for the case where none are
        /// present.
        /// </summary>
        [InjectMultipleInstances(Shared=true, Optional=true)]
        public _3S.ElreVia.Core.ComponentModel.ISharedMultipleInstancesProvider<IPLCopenXMLAddDataProvider> PLCopenXMLAddDataProvidersProvider { get; private set; }

        /// <summary>
        /// The reader-side counterpart to the add-data providers above. It uses the same Shared and
        /// Optional flags, so it too may yield no readers.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public _3S.ElreVia.Core.ComponentModel.ISharedMultipleInstancesProvider<IPLCopenXMLAddDataReader> PLCopenXMLAddDataReadersProvider { get; private set; }

        /// <summary>
        /// InjectAnyInstance sets neither Shared nor Optional, unlike the multiple-instance members
        /// around it.
        /// </summary>
        [InjectAnyInstance]
        public IAnyInstanceProvider<ICustomPLCopenXMLObject> AnyCustomPLCopenXMLObjectProvider { get; private set; }

        /// <summary>
        /// Hidden-object adorners are collected the same way as the add-data members, shared and
        /// optional, so the set they yield may be empty.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<_3S.ElreVia.Core.Objects.IHiddenObjectAdorner> HiddenObjectAdornersProvider { get; private set; }
    }
}
