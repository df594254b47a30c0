using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A visualization: its elements, its size and its interface declaration.</summary>
    public interface IVisualObject : IObject, PELTELOR.ElreVia.Core.LanguageModel.ILanguageModelProvider, _3S.ElreVia.VisualObject.IVisualObject
    {
        IVisualElemList VisualElemList { get; set; }

        Size Size { get; }

        ITextDocument Interface { get; }

        /// <summary>A new instance name for an element on each read.</summary>
        string UniqueIdentifier { get; }
    }

    public interface IVisualObject2 : IVisualObject
    {
        long ProfileCompatibilityId { get; set; }
    }

    public interface IVisualObject3 : IVisualObject2
    {
        /// <summary>A new element id, not used by any element, on each read.</summary>
        int UniqueId { get; }

        void UpdateLanguageModelGuids();
    }

    public interface IVisualObject4 : IVisualObject3
    {
        IHotkeysConfiguration Hotkeys { get; }
    }

    public interface IVisualObject5 : IVisualObject4
    {
        IVisualizationLanguageModelGuidInfo LanguageModelGuidInfo { get; }
    }

    public interface IVisualObject6 : IVisualObject5
    {
        IEnumerable<IVisualElem> GetVisualElems(EVisualElemType whichElems);
    }

    public interface IVisualObject7 : IVisualObject6
    {
    }
}
