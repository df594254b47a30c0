using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using CodeBase.DeviceBinding;
using ImportExport;

namespace CodeBase
{
    /// <summary>
    /// A plug-in's checks of the whole project before each compile: once all system instances
    /// exist it listens to the compile, and a subclass adds its checks in <see cref="OnBeforeCompile"/>
    /// (reporting through the compilation message store).
    /// </summary>
    public abstract class BaseProjectConstraintsVerifier : ISystemInstanceRequiresInitialization
    {
        public virtual void OnAllSystemInstancesAvailable()
        {
            CdsObjectsHelper.AP.Deps.EventMgr.BeforeCompile += OnBeforeCompile;
        }

        /// <summary>
        /// Runs the verifiers of the project's devices whose bindings this plug-in registered (the
        /// exportable store holds its device, listen and mapping bindings); each finding goes to
        /// the compile messages.
        /// </summary>
        protected virtual void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            if (!AllowVerify)
            {
                return;
            }

            var store = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>();
            var adapter = new DeviceAdapter(store.GetTypes().Where(type => type.Assembly == GetType().Assembly));
            foreach (IDeviceBinding device in adapter.LoadDevices(SystemInstances.Engine.Projects.PrimaryProject.Handle, false, true))
            {
                adapter.Verifier(device, true);
            }
        }

        /// <summary>Whether a subclass runs its checks before a compile; on until it is switched off.</summary>
        protected bool AllowVerify { get; set; } = true;
    }
}
