using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using CodeBase.CommonInterfaces;

namespace CodeBase
{
    /// <summary>
    /// Passes the host's compile events on to the product's plug-ins.
    /// </summary>
    [TypeGuid("{d662de0c-2a0f-4566-a0b8-2cd2f8874218}")]
    [SystemInterface("CodeBase.CommonInterfaces.IEventManager")]
    internal class EventManager : IEventManager, ISystemInstanceRequiresInitialization
    {
        public event CompileEventHandler BeforeCompile;

        public event CompileEventHandler AfterCompile;

        public event AddLanguageModelEventHandler AddLateLanguageModel;

        public void OnAllSystemInstancesAvailable()
        {
            var languageModelMgr = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ILanguageModelManager>();
            languageModelMgr.BeforeCompile += (sender, e) => BeforeCompile?.Invoke(this, e);
            languageModelMgr.AfterCompile += (sender, e) => AfterCompile?.Invoke(this, e);
            languageModelMgr.AddLateLanguageModel += (sender, e) => AddLateLanguageModel?.Invoke(this, e);
        }
    }
}
