using System;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Holds the visual object that a screen or dialog of the runtime model is built from, with the
    /// project that holds it and the application in which its references are searched.
    /// </summary>
    [TypeGuid("{67EAB42D-DE50-4124-9CAC-CDF1E1765924}")]
    public sealed class VisualObjectWrapper : IVisualObjectWrapper
    {
        public void Initialize(int nProjectHandle, IVisualObject visualObject, Guid gdSearchApplication)
        {
            VisualObject = visualObject;
        }

        public IVisualObject VisualObject { get; private set; }
    }
}
