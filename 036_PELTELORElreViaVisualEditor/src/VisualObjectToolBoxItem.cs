using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the element creator of a toolbox item): the toolbox item of a
    /// visualization; the element made from it is a frame that shows the visualization in its size.
    /// </summary>
    internal class VisualObjectToolBoxItem : VisualElemToolBoxItem
    {
        internal VisualObjectToolBoxItem(IVisualElementIdentification frameElement, IMetaObjectStub mosVisualObject)
            : base(frameElement)
        {
            MosVisualObject = mosVisualObject;
        }

        internal IMetaObjectStub MosVisualObject { get; }

        /// <summary>The visualization's name.</summary>
        public override string Name
        {
            get { return MosVisualObject.Name; }
        }

        /// <summary>The name a frame of the application in the project refers to the visualization by (its name; the frame finds it from there).</summary>
        internal string GetFullpath(int nProjectHandle, Guid gdApplication)
        {
            return MosVisualObject.Name;
        }
    }
}
