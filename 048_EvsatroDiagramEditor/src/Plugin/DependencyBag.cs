/*
 * Holds dependencies supplied by the component model: the constructor asks ComponentModel to
 * inject into this instance, which sets CommandMonitorProvider to a shared single-instance
 * provider; InjectionComplete does nothing.
 */
using _3S.ElreVia.Core.ComponentModel;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin {
    internal class DependencyBag : IDependencyInjectable {

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<CommandMonitor> CommandMonitorProvider { get; private set; }

        public DependencyBag() {
            ComponentModel.Singleton.InjectDependencies(this, GetType());
        }

        public void InjectionComplete() {
        }
    }
}
