// Stand-in for the host platform: the factory of the property view, which the frame opens by its type GUID (the
// visual editor opens it so when an element is selected).
using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.PropertyView
{
    /// <summary>Makes the property view; the frame opens it by this factory's type GUID.</summary>
    [Core.Components.TypeGuid("{458169A4-3ABD-4340-AB70-8B75496D76AA}")]
    public class PropertyViewFactory : IViewFactory
    {
        public IView Create()
        {
            return new PropertyView();
        }
    }
}
