using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// A graphical body (LD, FBD) read into or written from its PLCopen elements, each under its
    /// local id.
    /// </summary>
    internal interface IGraphicalLanguage
    {
        IObject OwnerObject { get; }

        /// <summary>The elements in document order.</summary>
        List<GraphicalObjectBase> Objects { get; }

        GraphicalObjectBase this[ulong nLocalId] { get; }

        IEnumerable<GraphicalObjectBase> GetAllObjects();
    }
}
