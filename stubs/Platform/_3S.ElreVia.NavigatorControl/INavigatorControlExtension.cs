// Stand-in for the host platform: a plug-in's extension of the navigator (the project tree): a filter
// that may hide an object's node and a callback that may change how a node is drawn.
using System.Drawing;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.NavigatorControl
{
    public delegate bool NavigatorControlFilterCallback(INavigatorControl control, IMetaObjectStub metaObject, object data);

    public delegate void NavigatorRenderingCallback(INavigatorControl control, IMetaObjectStub metaObject, object data, ref string text,
        ref Color foreColor, ref Color backColor, ref FontStyle fontStyle, ref Icon[] decoratingIcons);

    public interface INavigatorControlExtension
    {
        NavigatorControlFilterCallback GetAdditionalFilterCallback(INavigatorControl control);

        NavigatorRenderingCallback GetAdditionalRenderingCallback(INavigatorControl control);
    }
}
