using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.STObject;
using _3S.ElreVia.TaskConfig;
using _3S.ElreVia.TextDocument;
using _3S.ElreVia.VarDeclObject;

namespace Tests.Parts
{
    /// <summary>
    /// Starts the platform the way the program does (plug-ins of the program's folder, system
    /// instances) once, and hands out services through the component model's injection.
    /// </summary>
    internal static class CorePlatform
    {
        private static int nextHandle = 100;

        /// <summary>
        /// The program's start sets up the product in the program's folder (its OEM file, which
        /// the device categories read), the folder above the tests, before the platform starts.
        /// </summary>
        public static void SetupProduct()
        {
            CodeBase.ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(CorePlatform).Assembly.Location)));
            // with its version and the product's name from its OEM customization (a project opens
            // only when its profile fits that name; its saved version is compared with this one).
            Key.SoftwareInformation.Setup(new Version("3.75.300.00"));
            Evsatro.Utilities.ProductOEMCustomization.Name = MasterTool.MasterToolOEMCustomization.Options.ProductName;
        }

        public static T Get<T>()
        {
            if (ComponentManager.Singleton == null || !ComponentManager.Singleton.InstanceFactory.SystemInstances.Any())
            {
                SetupProduct();
                // The tests generate no code after a project opens (the product's option for debugging), so no idle
                // compile runs into another test; the test of that job asks for it.
                Evsatro.Utilities.ConfigurationOptions.NotGenerateCodeAfterOpenProjectRegistry.Value = true;
                // The plug-ins are the assemblies beside the tests, wherever the runner's base
                // directory is.
                var manager = ComponentManager.Singleton ?? new ComponentManager5(System.IO.Path.GetDirectoryName(typeof(CorePlatform).Assembly.Location)) { ActiveProfileName = "MasterTool IEC XE 3.77" };
                manager.InitializePlugInCache(null, null, out _);
                // one platform under two namespaces, as in the program: an engine of the other namespace that a test
                // asked for before this start is not the one the system instances made now listen to (the styles
                // repository waits for the engine's Initialized), nor, below, the one left afterwards
                PELTELOR.ElreVia.Core.SystemInstances.Engine = null;
                manager.CreateSystemInstances(null);
                // The program gives the engine its frame in either mode (its window is made when first shown).
                manager.InstanceFactory.SystemInstances.OfType<IEngine>().First().Frame = manager.CreateInstance<_3S.ElreVia.Core.Views.IFrame>(new Guid("{F9E83065-701C-4cb4-90D4-DDC4C1FB8EB6}"));
                PELTELOR.ElreVia.Core.SystemInstances.Engine = manager.InstanceFactory.SystemInstances.OfType<IEngine>().First() as PELTELOR.ElreVia.Core.IEngine;
            }
            var bag = new Injected<T>();
            ComponentModel.Singleton.InjectDependencies(bag, bag.GetType());
            return bag.Provider.Value;
        }

        public static ObjectManager ObjectMgr => (ObjectManager)Get<IObjectManager>();

        /// <summary>
        /// A project with a PLC device holding an application with a task configuration, the task
        /// MainTask and the POU MainPrg; it becomes the primary project.
        /// </summary>
        public static TestProject CreateProject(DeviceObject plc = null)
        {
            var om = ObjectMgr;
            // A handle no open project holds: other tests open projects through the engine too (nor a closed one,
            // whose objects the object manager keeps).
            nextHandle = Math.Max(nextHandle, Get<IEngine>().Projects.Projects.Select(p => p.Handle).Concat(om.ProjectHandles).DefaultIfEmpty(0).Max() + 1);
            var project = new TestProject(nextHandle++);
            // primary first, as the host's new project is before the wizard adds its devices
            ((ProjectManager)Get<IEngine>().Projects).Add(project, true);
            project.Plc = om.AddObject(project.Handle, Guid.Empty, Guid.NewGuid(), plc ?? new DeviceObject(), "PLC", -1);
            project.ActiveApplication = om.AddObject(project.Handle, project.Plc, Guid.NewGuid(), new TestApplication(), "Application", -1);
            var taskConfig = om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new TestTaskConfig(), "Task Configuration", -1);
            project.Task = om.AddObject(project.Handle, taskConfig, Guid.NewGuid(), new TestTask(), "MainTask", -1);
            project.Pou = om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new TestPou(), "MainPrg", -1);
            return project;
        }

        /// <summary>
        /// Such a project whose PLC device holds the CPU module below it, as the diagram editor puts it;
        /// a CPU with no identification gets NX3003's, a CPU of the Nexto sets.
        /// </summary>
        public static TestProject CreateProjectWithCpu(DeviceObject cpu)
        {
            var project = CreateProject();
            if (string.IsNullOrEmpty(cpu.DeviceIdentification.Id))
                cpu.DeviceIdentification = new DeviceIdentification { Type = 4098, Id = Evsatro.Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId, Version = "1.0.0.0" };
            project.Cpu = ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), cpu, "CPU", -1);
            return project;
        }

        public static IMetaObjectStub Stub(this TestProject project, Guid objectGuid) => ObjectMgr.GetMetaObjectStub(project.Handle, objectGuid);

        /// <summary>
        /// What a test leaves, taken away as the user does it: the frame's editor views and the open projects
        /// closed, then the frame goes idle, and the work left pending finds no project; the protections a Nexto
        /// project set, taken back.
        /// </summary>
        public static void CloseAll()
        {
            var frame = (_3S.ElreVia.Frame.Frame)Get<IEngine>().Frame;
            var projects = (ProjectManager)Get<IEngine>().Projects;
            foreach (var view in frame.GetEditorViews().ToList())
                frame.CloseView(view);
            // each as the primary project, whose diagram editor closes with it
            while (projects.PrimaryProject != null)
                projects.Close(projects.PrimaryProject);
            System.Windows.Forms.Application.RaiseIdle(EventArgs.Empty);
            Get<Protocols.PreventModification.IPreventObjectModification>().ResetAllProtections();
        }

        private sealed class Injected<T> : IDependencyInjectable
        {
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<T> Provider { get; private set; }

            public void InjectionComplete()
            {
            }
        }
    }

    internal sealed class TestProject : IProject
    {
        public TestProject(int handle)
        {
            Handle = handle;
            Path = "Test" + handle + ".project";
        }

        public int Handle { get; }
        public Guid ActiveApplication { get; set; }
        public Guid Plc { get; set; }
        public Guid Task { get; set; }
        public Guid Pou { get; set; }
        public Guid Cpu { get; set; }
        public string Path { get; set; }
        public bool Dirty => false;
        public ISVNode[] SelectedSVNodes { get; set; } = new ISVNode[0];
        public bool Library => false;
        public string Id => Path;
        public void Save() => CorePlatform.ObjectMgr.SaveProject(Handle);
        public event ProjectEventHandler DirtyChanged { add { } remove { } }
        public event ProjectEventHandler ActiveApplicationChanged { add { } remove { } }
        public void SetDirty() { }
        public void SelectSVNode(ISVNode node, bool addToSelection) { }
        public void GetProfile(out Profile profile, out string stProfileName) => CorePlatform.ObjectMgr.GetProfile(Handle, out profile, out stProfileName);
        public bool HasAttribute(Guid attribute) => false;
        public void Close() => ((ProjectManager)CorePlatform.Get<IEngine>().Projects).Close(this);
    }

    internal abstract class TestObject : IObject
    {
        public IMetaObject MetaObject { get; set; }
    }

    internal sealed class TestApplication : TestObject, IApplicationObject { public Guid ApplicationGuid => MetaObject.ObjectGuid; }
    internal sealed class TestTaskConfig : TaskConfigObject { }
    internal sealed class TestTask : TaskObject { }

    internal sealed class TestPou : TestObject, IPOUObject
    {
        public IVarDeclObject Interface { get; } = new TextVarDeclObject();
        public _3S.ElreVia.ImplementationObject.IImplementationObject Implementation { get; set; } = new STImplementationObject();
        public object Clone() => MemberwiseClone();
    }
}
