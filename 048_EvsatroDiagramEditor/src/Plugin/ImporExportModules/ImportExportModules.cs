/*
 * Registers a long, fixed list of device binding types with a shared export store, and checks the
 * primary project just before it compiles. The class plugs into the component framework by
 * overriding two hooks of its base verifier. Once the framework reports that all system instances
 * exist, the class asks the instance factory for the IStoreExportableDeviceBinding store and adds
 * binding types to it, grouped by device and by head. Before compilation it checks IO mapping
 * outputs for conflicts, using the assembly that defines ModuleCommon, and then sets hot swap
 * support on the same project handle. The class keeps no fields of its own, so the store and the
 * engine's primary project are the only state it touches.
 */
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using CodeBase;
using ImportExport;
using Evsatro.Devices;
using Evsatro.Devices.ModuleBindings;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.Modules;
using Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto;
using Evsatro.Devices.ModuleBindings.Profibus.Heads.Ponto;
using Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110;
using Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210;
using Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet.NX5110NJ;
using Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063;
using Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5064;
using Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5065;

namespace Evsatro.DiagramEditor.Plugin.ImporExportModules
{
    /// <summary>
    /// The two attributes identify this class to the component framework by a fixed type GUID and a
    /// system interface name, and this is how the framework finds the plugin and calls its
    /// overrides. Deriving from BaseProjectConstraintsVerifier supplies both hooks overridden
    /// below: the instance-availability callback and the before-compile handler. The class has no
    /// constructor logic or fields, so its whole behaviour lies in those two overrides and the
    /// private registration method they lead to.
    /// </summary>
    [TypeGuid("{52015bca-3e40-469d-b534-d1f1f7424c05}"), SystemInterface("Evsatro.DiagramEditor.Plugin.ImporExportModules")]
    public class ImportExportModules : BaseProjectConstraintsVerifier
    {
        /// <summary>
        /// Runs the registration only from this callback, the point at which the framework signals
        /// that system instances can be resolved. AttachExportableDeviceBinding looks up the export
        /// store through the instance factory, so calling it from an earlier point, such as a
        /// constructor, could ask for the store before it is available. Each time this override
        /// runs, the full list is passed to the store again.
        /// </summary>
        public override void OnAllSystemInstancesAvailable()
        {
            // The base implementation runs first, so any setup the base verifier does in this
            // callback is finished before this class adds anything to the store.
            base.OnAllSystemInstancesAvailable();

            // Nothing is returned or checked here; if the store lookup or any Add throws, the
            // exception leaves this callback and the Add calls after the failing one do not run.
            AttachExportableDeviceBinding();
        }

        /// <summary>
        /// Ignores both sender and the CompileEventArgs, and works on the engine's primary project
        /// instead of anything carried by the event. It performs two steps in a fixed order on the
        /// same project handle: first the output-conflict check over IO mappings, then the hot swap
        /// setting. Neither call's result is inspected here, so whatever those helpers report or
        /// change takes effect through their own side effects.
        /// </summary>
        protected override void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            // PrimaryProject is dereferenced on the next line without a null check, so this
            // handler assumes a primary project is open whenever a compile starts; a null here
            // would throw a NullReferenceException when project.Handle is read.
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            // Passing typeof(ModuleCommon).Assembly gives the checker the assembly that defines
            // ModuleCommon, not this plugin's assembly. Any module types the check needs must
            // therefore live in that assembly.
            CommonCode.VerifyIoMappingOutputConflicts(project.Handle, typeof(ModuleCommon).Assembly);
            // Runs only after the conflict check has returned normally; if
            // VerifyIoMappingOutputConflicts throws, hot swap support is not set for this compile.
            CoDeSysDeviceHelper.SetHotSwapSupport(project.Handle);
        }

        /// <summary>
        /// Fetches the store once and then makes a flat run of Add calls, each with a typeof
        /// expression, with no loop, condition or early return, so a call reaches the end only if
        /// no Add throws. Types are grouped by device: plain parameter and mapping bindings first,
        /// then controller bindings with SNTP, general, IO, Com1 and Net1 parts, then head
        /// bindings, and finally one #region per head that lists the modules under that head.
        /// Adding a new device or module means adding its binding types here; a type left out of
        /// this list is never passed to the store by this class.
        /// </summary>
        private void AttachExportableDeviceBinding()
        {
            // GetSystemInstance resolves the shared store by its interface type, so the types
            // added below go to the store other components also read, not to a local list. The
            // result is used without a null check; if no instance is found, the first Add throws
            // NullReferenceException and none of the types are registered.
            IStoreExportableDeviceBinding exportableDeviceBindings =
                ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>();
            // NX4000 gets two bindings, parameters then mapping. This parameters-plus-mapping
            // pairing is the basic shape repeated for many plain modules below.
            exportableDeviceBindings.Add(typeof(NX4000ParametersBinding));
            exportableDeviceBindings.Add(typeof(NX4000MappingBinding));

            // NX1001 gets three bindings: a bus event binding as well as mapping and parameters.
            // The bus event binding is the extra piece that sets this group apart from the simpler
            // two-binding pairs.
            exportableDeviceBindings.Add(typeof(NX1001BusEventBinding));
            exportableDeviceBindings.Add(typeof(NX1001MappingBinding));
            exportableDeviceBindings.Add(typeof(NX1001ParametersBinding));

            // NX1005 repeats the NX1001 shape exactly, with bus event, mapping and parameters in
            // the same order.
            exportableDeviceBindings.Add(typeof(NX1005BusEventBinding));
            exportableDeviceBindings.Add(typeof(NX1005MappingBinding));
            exportableDeviceBindings.Add(typeof(NX1005ParametersBinding));

            // NX2001 has only parameters and mapping, listed with parameters first, the reverse of
            // the NX1001 and NX1005 groups; within a group the order of Add calls varies across
            // this method.
            exportableDeviceBindings.Add(typeof(NX2001ParametersBinding));
            exportableDeviceBindings.Add(typeof(NX2001MappingBinding));

            // NX2020 follows the same two-binding shape as NX2001, parameters then mapping.
            exportableDeviceBindings.Add(typeof(NX2020ParametersBinding));
            exportableDeviceBindings.Add(typeof(NX2020MappingBinding));

            // Two pairs share this block: NX6000 and NX6100, each with parameters followed by
            // mapping.
            exportableDeviceBindings.Add(typeof(NX6000ParametersBinding));
            exportableDeviceBindings.Add(typeof(NX6000MappingBinding));
            exportableDeviceBindings.Add(typeof(NX6100ParametersBinding));
            exportableDeviceBindings.Add(typeof(NX6100MappingBinding));

            // NJ bindings form one long block. NJ1005 starts with parameters and mapping, then
            // NJ1001 adds its bus event and mapping, NJ2001 its pair, and only after that the
            // NJ1001 parameters binding, so the three NJ1001 bindings are not adjacent.
            exportableDeviceBindings.Add(typeof(NJ1005ParametersBinding));
            exportableDeviceBindings.Add(typeof(NJ1005MappingBinding));
            exportableDeviceBindings.Add(typeof(NJ1001BusEventBinding));
            exportableDeviceBindings.Add(typeof(NJ1001MappingBinding));
            exportableDeviceBindings.Add(typeof(NJ2001ParametersBinding));
            exportableDeviceBindings.Add(typeof(NJ2001MappingBinding));
            // This completes the NJ1001 set begun above with the bus event and mapping bindings,
            // giving NJ1001 the same three-binding shape as NX1001.
            exportableDeviceBindings.Add(typeof(NJ1001ParametersBinding));
            // From here to the end of the block, each NJ6xxx module (6000, 6001, 6005, 6010, 6011,
            // 6020, 6100, 6101) gets a parameters binding followed by a mapping binding.
            exportableDeviceBindings.Add(typeof(NJ6000ParametersBinding));
            exportableDeviceBindings.Add(typeof(NJ6000MappingBinding));
            exportableDeviceBindings.Add(typeof(NJ6001ParametersBinding));
            exportableDeviceBindings.Add(typeof(NJ6001MappingBinding));
            exportableDeviceBindings.Add(typeof(NJ6005ParametersBinding));
            exportableDeviceBindings.Add(typeof(NJ6005MappingBinding));
            exportableDeviceBindings.Add(typeof(NJ6010ParametersBinding));
            exportableDeviceBindings.Add(typeof(NJ6010MappingBinding));
            exportableDeviceBindings.Add(typeof(NJ6011ParametersBinding));
            exportableDeviceBindings.Add(typeof(NJ6011MappingBinding));
            exportableDeviceBindings.Add(typeof(NJ6020ParametersBinding));
            exportableDeviceBindings.Add(typeof(NJ6020MappingBinding));
            exportableDeviceBindings.Add(typeof(NJ6100ParametersBinding));
            exportableDeviceBindings.Add(typeof(NJ6100MappingBinding));
            exportableDeviceBindings.Add(typeof(NJ6101ParametersBinding));
            exportableDeviceBindings.Add(typeof(NJ6101MappingBinding));

            // NX5110NJ gets a Dp parameters binding and a Dp parameters grid binding but no
            // mapping binding. This Dp-plus-grid pair is the shape used for the head-level
            // bindings further down.
            exportableDeviceBindings.Add(typeof(NX5110NJDpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJDpParametersGridBinding));

            // NX5001 combines both styles: a mapping binding, a plain parameters binding and a Dp
            // parameters binding, three in total.
            exportableDeviceBindings.Add(typeof(NX5001MappingBinding));
            exportableDeviceBindings.Add(typeof(NX5001ParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5001DpParametersBinding));
            // NX6010 and NX6020 each get a parameters and a mapping binding, joining the plain
            // pairs listed before the NJ block.
            exportableDeviceBindings.Add(typeof(NX6010ParametersBinding));
            exportableDeviceBindings.Add(typeof(NX6010MappingBinding));
            exportableDeviceBindings.Add(typeof(NX6020ParametersBinding));
            exportableDeviceBindings.Add(typeof(NX6020MappingBinding));

            //redundancy
            exportableDeviceBindings.Add(typeof(NX4010RedundancyParametersBinding));
            // The mapping binding comes right after the redundancy parameters binding, and the
            // plain NX4010 parameters binding follows after a blank line, so NX4010 ends up with
            // three bindings.
            exportableDeviceBindings.Add(typeof(NX4010MappingBinding));

            // A second parameters binding for NX4010, separate from the redundancy parameters
            // added just above; both types go to the store.
            exportableDeviceBindings.Add(typeof(NX4010ParametersBinding));

            // NX5000 gets a mapping binding and a parameters binding, listed mapping first.
            exportableDeviceBindings.Add(typeof(NX5000MappingBinding));
            exportableDeviceBindings.Add(typeof(NX5000ParametersBinding));
            // The NX3003 set is the fullest controller shape in this method: SNTP, general
            // parameters, general project parameters, digital IO, fast inputs and outputs, digital
            // input and output mappings, and one Com1 and one Net1 binding, ten in all.
            exportableDeviceBindings.Add(typeof(NX3003SntpBinding));
            exportableDeviceBindings.Add(typeof(NX3003GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(NX3003GeneralParametersProjectBinding));
            exportableDeviceBindings.Add(typeof(NX3003IoDigitalInputsOutputsBinding));
            exportableDeviceBindings.Add(typeof(NX3003IoFastInputsBinding));
            exportableDeviceBindings.Add(typeof(NX3003IoFastOutputsBinding));
            exportableDeviceBindings.Add(typeof(NX3003IoMappingsDigitalInputsBinding));
            exportableDeviceBindings.Add(typeof(NX3003IoMappingsDigitalOutputsBinding));
            exportableDeviceBindings.Add(typeof(NX3003Com1Binding));
            exportableDeviceBindings.Add(typeof(NX3003Net1Binding));

            // NX3004 uses the NX3003 set minus every IO and IO mapping binding: SNTP, general
            // parameters, general project parameters, Com1 and Net1.
            exportableDeviceBindings.Add(typeof(NX3004SntpBinding));
            exportableDeviceBindings.Add(typeof(NX3004GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(NX3004GeneralParametersProjectBinding));
            exportableDeviceBindings.Add(typeof(NX3004Com1Binding));
            exportableDeviceBindings.Add(typeof(NX3004Net1Binding));

            // NX3005 has the same five bindings as NX3004, in the same order.
            exportableDeviceBindings.Add(typeof(NX3005SntpBinding));
            exportableDeviceBindings.Add(typeof(NX3005GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(NX3005GeneralParametersProjectBinding));
            exportableDeviceBindings.Add(typeof(NX3005Com1Binding));
            exportableDeviceBindings.Add(typeof(NX3005Net1Binding));

            // NX3010 gets only the general parameters and general project parameters bindings; it
            // has no SNTP, Com1 or Net1 binding in this list.
            exportableDeviceBindings.Add(typeof(NX3010GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(NX3010GeneralParametersProjectBinding));

            // NX3020 adds an SOE configuration binding in front of SNTP and the two general
            // parameter bindings, and has no Com1 or Net1 binding here.
            exportableDeviceBindings.Add(typeof(NX3020SoeConfigurationBinding));
            exportableDeviceBindings.Add(typeof(NX3020SntpBinding));
            exportableDeviceBindings.Add(typeof(NX3020GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(NX3020GeneralParametersProjectBinding));

            // NX3030 repeats the NX3020 set: SOE configuration, SNTP, general parameters and
            // general project parameters.
            exportableDeviceBindings.Add(typeof(NX3030SoeConfigurationBinding));
            exportableDeviceBindings.Add(typeof(NX3030SntpBinding));
            exportableDeviceBindings.Add(typeof(NX3030GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(NX3030GeneralParametersProjectBinding));

            // XP300 follows the NX3003 shape but without a general project parameters binding:
            // SNTP, general parameters, the digital and fast IO bindings, two digital mappings,
            // Com1 and Net1.
            exportableDeviceBindings.Add(typeof(XP300SntpBinding));
            exportableDeviceBindings.Add(typeof(XP300GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(XP300IoDigitalInputsOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP300IoFastInputsBinding));
            exportableDeviceBindings.Add(typeof(XP300IoFastOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP300IoMappingsDigitalInputsBinding));
            exportableDeviceBindings.Add(typeof(XP300IoMappingsDigitalOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP300Com1Binding));
            exportableDeviceBindings.Add(typeof(XP300Net1Binding));

            // XP315 extends the XP300 shape with analog input and RTD input bindings, plus a
            // mapping binding for each, for thirteen bindings.
            exportableDeviceBindings.Add(typeof(XP315SntpBinding));
            exportableDeviceBindings.Add(typeof(XP315GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(XP315IoDigitalInputsOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP315IoAnalogInputsBinding));
            exportableDeviceBindings.Add(typeof(XP315IoRtdInputsBinding));
            exportableDeviceBindings.Add(typeof(XP315IoFastInputsBinding));
            exportableDeviceBindings.Add(typeof(XP315IoFastOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP315IoMappingsDigitalInputsBinding));
            exportableDeviceBindings.Add(typeof(XP315IoMappingsDigitalOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP315IoMappingsAnalogInputsBinding));
            exportableDeviceBindings.Add(typeof(XP315IoMappingsRtdInputsBinding));
            exportableDeviceBindings.Add(typeof(XP315Com1Binding));
            exportableDeviceBindings.Add(typeof(XP315Net1Binding));

            // XP325 extends XP315 with analog outputs and their mapping, so it covers digital,
            // analog in, analog out, RTD and fast IO, fifteen bindings in total.
            exportableDeviceBindings.Add(typeof(XP325SntpBinding));
            exportableDeviceBindings.Add(typeof(XP325GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(XP325IoDigitalInputsOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP325IoAnalogInputsBinding));
            exportableDeviceBindings.Add(typeof(XP325IoAnalogOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP325IoRtdInputsBinding));
            exportableDeviceBindings.Add(typeof(XP325IoFastInputsBinding));
            exportableDeviceBindings.Add(typeof(XP325IoFastOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP325IoMappingsDigitalInputsBinding));
            exportableDeviceBindings.Add(typeof(XP325IoMappingsDigitalOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP325IoMappingsAnalogInputsBinding));
            exportableDeviceBindings.Add(typeof(XP325IoMappingsAnalogOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP325IoMappingsRtdInputsBinding));
            exportableDeviceBindings.Add(typeof(XP325Com1Binding));
            exportableDeviceBindings.Add(typeof(XP325Net1Binding));

            // XP340 has the same fifteen bindings as XP325, in the same order.
            exportableDeviceBindings.Add(typeof(XP340SntpBinding));
            exportableDeviceBindings.Add(typeof(XP340GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(XP340IoDigitalInputsOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP340IoAnalogInputsBinding));
            exportableDeviceBindings.Add(typeof(XP340IoAnalogOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP340IoRtdInputsBinding));
            exportableDeviceBindings.Add(typeof(XP340IoFastInputsBinding));
            exportableDeviceBindings.Add(typeof(XP340IoFastOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP340IoMappingsDigitalInputsBinding));
            exportableDeviceBindings.Add(typeof(XP340IoMappingsDigitalOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP340IoMappingsAnalogInputsBinding));
            exportableDeviceBindings.Add(typeof(XP340IoMappingsAnalogOutputsBinding));
            exportableDeviceBindings.Add(typeof(XP340IoMappingsRtdInputsBinding));
            exportableDeviceBindings.Add(typeof(XP340Com1Binding));
            exportableDeviceBindings.Add(typeof(XP340Net1Binding));

            // NX5100 gets only a general parameters binding, while NX5101 gets a general
            // parameters binding plus a digital inputs and outputs binding.
            exportableDeviceBindings.Add(typeof(NX5100GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5101GeneralParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5101IoDigitalInputsOutputsBinding));

            // Head-level bindings start here. NX5110 and NX5210 each get a Dp parameters binding
            // and a Dp parameters grid binding, with no mapping binding at head level.
            exportableDeviceBindings.Add(typeof(NX5110DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110DpParametersGridBinding));

            exportableDeviceBindings.Add(typeof(NX5210DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210DpParametersGridBinding));

            // The three PO50xx heads, 5063, 5064 and 5065, each get the same head-level Dp
            // parameters and grid pair, ahead of their per-module regions.
            exportableDeviceBindings.Add(typeof(PO5063DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065DpParametersGridBinding));

            #region PO5063

            // Each binding in this region has the PO5063 head name as a prefix followed by a
            // module name, so it is a separate type from the same module under PO5064 or PO5065.
            // Most modules get three bindings: Dp parameters, Dp parameters grid and mapping, as
            // with PO1000 here.
            exportableDeviceBindings.Add(typeof(PO5063PO1000DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1000DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1000MappingBinding));

            // The same three-binding shape continues for PO1001 through PO1004, PO1006, PO1010,
            // PO1112, PO1113, PO1212, PO1213 and PO2020 under this head.
            exportableDeviceBindings.Add(typeof(PO5063PO1001DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1001DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1001MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO1002DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1002DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1002MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO1003DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1003DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1003MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO1004DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1004DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1004MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO1006DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1006DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1006MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO1010DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1010DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1010MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO1112DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1112DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1112MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO1113DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1113DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1113MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO1212DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1212DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1212MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO1213DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1213DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO1213MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO2020DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO2020DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO2020MappingBinding));

            // PO2022 gets only Dp parameters and mapping; unlike its neighbours it has no grid
            // binding under this head, and the same holds under PO5064 and PO5065.
            exportableDeviceBindings.Add(typeof(PO5063PO2022DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO2022MappingBinding));

            // PO2025 and PO2132 return to the full three-binding shape of Dp parameters, grid and
            // mapping.
            exportableDeviceBindings.Add(typeof(PO5063PO2025DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO2025DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO2025MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO2132DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO2132DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO2132MappingBinding));

            // PO7078 is the only module in this region with a plain Parameters binding instead of
            // a Dp one, and it has no grid or mapping binding; the same single binding appears
            // under the other two PO heads.
            exportableDeviceBindings.Add(typeof(PO5063PO7078ParametersBinding));

            // PO7079, PO7080 and PO7081 each get the full Dp parameters, grid and mapping set.
            exportableDeviceBindings.Add(typeof(PO5063PO7079DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO7079DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO7079MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO7080DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO7080DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO7080MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO7081DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO7081DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO7081MappingBinding));

            // PO9097 gets a single Dp parameters binding. Of the three PO regions, only PO5063
            // lists PO9097.
            exportableDeviceBindings.Add(typeof(PO5063PO9097DpParametersBinding));

            // PO9098 is split into four variants, byte input, byte output, word input and word
            // output, each with its own Dp parameters and mapping binding and no grid binding.
            exportableDeviceBindings.Add(typeof(PO5063PO9098ByteInputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO9098ByteInputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO9098ByteOutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO9098ByteOutputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO9098WordInputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO9098WordInputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO9098WordOutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO9098WordOutputMappingBinding));

            // PO9100 gets a Dp parameters and a mapping binding without a grid. It appears here
            // and under PO5065, but not in the PO5064 region.
            exportableDeviceBindings.Add(typeof(PO5063PO9100DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO9100MappingBinding));

            // PO9999 is split by width and direction, Byte2 input, Byte2 output, Byte4 input,
            // Word4 output and Word8 input, each with a Dp parameters and a mapping binding.
            exportableDeviceBindings.Add(typeof(PO5063PO9999Byte2InputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO9999Byte2InputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO9999Byte2OutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO9999Byte2OutputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO9999Byte4InputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO9999Byte4InputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO9999Word4OutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO9999Word4OutputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5063PO9999Word8InputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5063PO9999Word8InputMappingBinding));

            // The PO9999 Dummy variant gets only a Dp parameters binding, with no mapping, and
            // closes the PO5063 region.
            exportableDeviceBindings.Add(typeof(PO5063PO9999DummyDpParametersBinding));

            #endregion PO5063

            #region PO5064

            // This region repeats the PO5063 module list under the PO5064 prefix, with the same
            // three-binding shape for most modules.
            exportableDeviceBindings.Add(typeof(PO5064PO1000DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1000DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1000MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO1001DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1001DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1001MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO1002DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1002DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1002MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO1003DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1003DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1003MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO1004DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1004DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1004MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO1006DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1006DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1006MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO1010DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1010DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1010MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO1112DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1112DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1112MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO1113DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1113DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1113MappingBinding));

            // PO1114 appears here and under PO5065 but not in the PO5063 region; it has the full
            // Dp parameters, grid and mapping set.
            exportableDeviceBindings.Add(typeof(PO5064PO1114DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1114DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1114MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO1212DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1212DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1212MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO1213DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1213DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO1213MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO2020DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO2020DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO2020MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO2022DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO2022MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO2025DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO2025DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO2025MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO2132DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO2132DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO2132MappingBinding));

            // PO2134, like PO1114, is listed under PO5064 and PO5065 only, again with all three
            // bindings.
            exportableDeviceBindings.Add(typeof(PO5064PO2134DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO2134DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO2134MappingBinding));

            // As under PO5063, PO7078 has a single plain Parameters binding.
            exportableDeviceBindings.Add(typeof(PO5064PO7078ParametersBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO7079DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO7079DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO7079MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO7080DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO7080DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO7080MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO7081DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO7081DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO7081MappingBinding));

            // The PO9098 variants follow directly after PO7081 here; this region has no PO9097 or
            // PO9100 entry, so the list goes from the PO9098 variants straight to PO9999.
            exportableDeviceBindings.Add(typeof(PO5064PO9098ByteInputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO9098ByteInputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO9098ByteOutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO9098ByteOutputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO9098WordInputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO9098WordInputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO9098WordOutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO9098WordOutputMappingBinding));

            // The five PO9999 width and direction variants repeat the PO5063 set, each with Dp
            // parameters and mapping.
            exportableDeviceBindings.Add(typeof(PO5064PO9999Byte2InputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO9999Byte2InputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO9999Byte2OutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO9999Byte2OutputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO9999Byte4InputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO9999Byte4InputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO9999Word4OutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO9999Word4OutputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5064PO9999Word8InputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5064PO9999Word8InputMappingBinding));

            // The Dummy Dp parameters binding closes the PO5064 region, as it does for the other
            // two PO heads.
            exportableDeviceBindings.Add(typeof(PO5064PO9999DummyDpParametersBinding));

            #endregion PO5064

            #region PO5065

            // This region lists modules under the PO5065 prefix. It includes PO1114, PO2134 and
            // PO9100 but not PO9097, so its module set matches neither of the other two PO regions
            // exactly.
            exportableDeviceBindings.Add(typeof(PO5065PO1000DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1000DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1000MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1001DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1001DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1001MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1002DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1002DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1002MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1003DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1003DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1003MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1004DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1004DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1004MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1006DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1006DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1006MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1004MappingBinding));

            // PO1010 through PO2020 follow with the same Dp parameters, grid and mapping shape as
            // in the other PO regions.
            exportableDeviceBindings.Add(typeof(PO5065PO1010DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1010DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1010MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1112DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1112DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1112MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1113DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1113DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1113MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1114DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1114DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1114MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1212DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1212DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1212MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO1213DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1213DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO1213MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO2020DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO2020DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO2020MappingBinding));

            // PO2022 again has only Dp parameters and mapping, and is followed by PO2025, PO2132
            // and PO2134 with full sets.
            exportableDeviceBindings.Add(typeof(PO5065PO2022DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO2022MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO2025DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO2025DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO2025MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO2132DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO2132DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO2132MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO2134DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO2134DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO2134MappingBinding));

            // PO7078 keeps its single plain Parameters binding, and PO7079 to PO7081 follow with
            // full sets.
            exportableDeviceBindings.Add(typeof(PO5065PO7078ParametersBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO7079DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO7079DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO7079MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO7080DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO7080DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO7080MappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO7081DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO7081DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO7081MappingBinding));

            // The four PO9098 variants each get a Dp parameters and a mapping binding.
            exportableDeviceBindings.Add(typeof(PO5065PO9098ByteInputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO9098ByteInputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO9098ByteOutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO9098ByteOutputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO9098WordInputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO9098WordInputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO9098WordOutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO9098WordOutputMappingBinding));

            // PO9100 appears in this region with a Dp parameters and a mapping binding, as under
            // PO5063.
            exportableDeviceBindings.Add(typeof(PO5065PO9100DpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO9100MappingBinding));

            // The PO9999 variants and the Dummy binding after them close the PO5065 region, with
            // the same shape as in the other two PO regions.
            exportableDeviceBindings.Add(typeof(PO5065PO9999Byte2InputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO9999Byte2InputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO9999Byte2OutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO9999Byte2OutputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO9999Byte4InputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO9999Byte4InputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO9999Word4OutputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO9999Word4OutputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO9999Word8InputDpParametersBinding));
            exportableDeviceBindings.Add(typeof(PO5065PO9999Word8InputMappingBinding));

            exportableDeviceBindings.Add(typeof(PO5065PO9999DummyDpParametersBinding));

            #endregion PO5065

            #region NX5110

            // Bindings in this region have the NX5110 head prefix in front of an NX module name.
            // NX1001 gets the full Dp parameters, grid and mapping set.
            exportableDeviceBindings.Add(typeof(NX5110NX1001DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX1001DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX1001MappingBinding));

            // A separate Hsc variant of NX1001 gets its own three bindings, distinct from the
            // plain NX1001 types just above.
            exportableDeviceBindings.Add(typeof(NX5110NX1001HscDpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX1001HscDpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX1001HscMappingBinding));

            // NX1005 and its Hsc variant mirror the NX1001 pair, each with Dp parameters, grid and
            // mapping.
            exportableDeviceBindings.Add(typeof(NX5110NX1005DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX1005DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX1005MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5110NX1005HscDpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX1005HscDpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX1005HscMappingBinding));

            // NX2001 and NX2020 under this head get only Dp parameters and mapping, with no grid
            // binding.
            exportableDeviceBindings.Add(typeof(NX5110NX2001DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX2001MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5110NX2020DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX2020MappingBinding));

            // NX6000, NX6010, NX6020 and NX6100 each get the full three-binding set under the
            // NX5110 prefix.
            exportableDeviceBindings.Add(typeof(NX5110NX6000DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX6000DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX6000MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5110NX6010DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX6010DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX6010MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5110NX6020DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX6020DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX6020MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5110NX6100DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX6100DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NX6100MappingBinding));

            #endregion NX5110

            #region NX5110NJ

            // This region uses the NX5110NJ head prefix in front of NJ module names. NJ1001 gets
            // Dp parameters, grid and mapping, and it has no Hsc variant here.
            exportableDeviceBindings.Add(typeof(NX5110NJNJ1001DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ1001DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ1001MappingBinding));

            // NJ2001 under this head gets only Dp parameters and mapping, with no grid binding,
            // matching NX2001 under NX5110.
            exportableDeviceBindings.Add(typeof(NX5110NJNJ2001DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ2001MappingBinding));

            // NJ6000, NJ6010, NJ6020 and NJ6100 each get all three bindings; no NJ6001, NJ6005,
            // NJ6011 or NJ6101 entries appear in this region.
            exportableDeviceBindings.Add(typeof(NX5110NJNJ6000DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ6000DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ6000MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5110NJNJ6010DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ6010DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ6010MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5110NJNJ6020DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ6020DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ6020MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5110NJNJ6100DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ6100DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5110NJNJ6100MappingBinding));

            #endregion NX5110NJ

            #region NX5210

            // This region repeats the NX5110 module list under the NX5210 prefix: NX1001 and its
            // Hsc variant, each with three bindings.
            exportableDeviceBindings.Add(typeof(NX5210NX1001DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX1001DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX1001MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5210NX1001HscDpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX1001HscDpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX1001HscMappingBinding));

            // NX1005 and its Hsc variant follow. The blank line falls inside the Hsc group,
            // between its Dp parameters and grid bindings, but all three Hsc types are still
            // added.
            exportableDeviceBindings.Add(typeof(NX5210NX1005DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX1005DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX1005MappingBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX1005HscDpParametersBinding));

            exportableDeviceBindings.Add(typeof(NX5210NX1005HscDpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX1005HscMappingBinding));

            // NX2001 and NX2020 again get only Dp parameters and mapping, without a grid binding.
            exportableDeviceBindings.Add(typeof(NX5210NX2001DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX2001MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5210NX2020DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX2020MappingBinding));

            // NX6000, NX6010, NX6020 and NX6100 each get the full three-binding set under NX5210.
            exportableDeviceBindings.Add(typeof(NX5210NX6000DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX6000DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX6000MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5210NX6010DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX6010DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX6010MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5210NX6020DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX6020DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX6020MappingBinding));

            exportableDeviceBindings.Add(typeof(NX5210NX6100DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX6100DpParametersGridBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX6100MappingBinding));

            // NX9900 appears only in this region, with Dp parameters and mapping and no grid
            // binding; it is the last Add, after which the method returns.
            exportableDeviceBindings.Add(typeof(NX5210NX9900DpParametersBinding));
            exportableDeviceBindings.Add(typeof(NX5210NX9900MappingBinding));

            #endregion NX5210
        }
    }
}
