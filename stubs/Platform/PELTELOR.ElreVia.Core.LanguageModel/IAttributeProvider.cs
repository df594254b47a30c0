// Stand-in for the host platform: pragma attributes that plug-ins offer to the input assistance.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface IAttribute
    {
        string Name { get; }
    }

    public interface IAttributeProvider
    {
        IEnumerable<IAttribute> ProvidedAttributes { get; }
    }
}
