// Stand-in for the host platform: hands the property view the renderer for a kind of property.
using System;

namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewRendererFactory
    {
        IPropertyViewRenderer CreatePropertyViewRenderer(Guid guid);
    }
}
