// Stand-in for the host platform: the frame's navigator extensions. The plug-ins' navigator control extensions are
// made with the main window (as the host makes them with its navigator); an object whose node any of their filters
// refuses is left out of the project tree.
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.NavigatorControl;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm
    {
        private List<INavigatorControlExtension> _navigatorExtensions;

        private void CreateNavigatorExtensions()
        {
            _navigatorExtensions = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(INavigatorControlExtension).FullName)
                .Select(g => ComponentManager.Singleton.CreateInstance<INavigatorControlExtension>(g)).ToList();
        }

        private bool IsShownInNavigator(IMetaObjectStub stub)
        {
            if (_navigatorExtensions == null)
                return true;
            return _navigatorExtensions.Select(extension => extension.GetAdditionalFilterCallback(null))
                .All(filter => filter == null || filter(null, stub, null));
        }
    }
}
