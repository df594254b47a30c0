using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Works out which visualisations the clients of a visualisation manager instantiate: those the
    /// application's visualisations reach directly (not only through frames or instances), the dialogs alike
    /// (written from its callers: the manager's target instantiation and the web visualisation's download).
    /// </summary>
    [PELTELOR.ElreVia.Core.Components.TypeGuid("{7ae54be6-cd78-4286-9cbd-383353f06682}")]
    internal class VisualizationInstantiation : IVisualizationClientInstantiation
    {
        private int _nProjectHandle;
        private Guid _gdVisuManager;

        public VisualizationInstantiation(int nProjectHandle, Guid gdVisuManager)
        {
            Initialize(nProjectHandle, gdVisuManager);
        }

        /// <summary>For the component manager, which creates it by its type guid (the visual editor); Initialize names the manager.</summary>
        public VisualizationInstantiation()
        {
        }

        public void Initialize(int nProjectHandle, Guid gdVisuManager)
        {
            _nProjectHandle = nProjectHandle;
            _gdVisuManager = gdVisuManager;
        }

        /// <summary>The instantiation of the manager's application, as the storage's clients see it.</summary>
        public IVisualizationClientInstantiationInformation GetInstantiationInformation(IVisualizationClientInstantiationStorage storage)
        {
            Guid gdApplication = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, _gdVisuManager).ParentObjectGuid;
            return new Information(new VisualizationCollector(_nProjectHandle, gdApplication, true));
        }

        private class Information : IVisualizationClientInstantiationInformation2
        {
            private readonly VisualizationCollector _collector;

            internal Information(VisualizationCollector collector)
            {
                _collector = collector;
            }

            /// <summary>The visualisations to instantiate, then the dialogs, each once.</summary>
            public ICollection<IVisualObjectId> GetActiveVisualizationsForClient(int nClientProjectHandle, Guid gdClient)
            {
                List<IVisualObjectId> active = new List<IVisualObjectId>();
                HashSet<ProjectObjectKey> keys = new HashSet<ProjectObjectKey>();
                foreach (IVisualObjectId id in _collector.VisualizationsToInstantiate)
                    if (keys.Add(new ProjectObjectKey(id.ProjectHandle, id.VisualObject)))
                        active.Add(id);
                foreach (IVisualObjectId id in _collector.DialogsToInstantiate)
                    if (keys.Add(new ProjectObjectKey(id.ProjectHandle, id.VisualObject)))
                        active.Add(id);
                return active;
            }

            public bool StandardInputDialogsReferenced(int nClientProjectHandle, Guid gdClient)
            {
                return _collector.AnyVisualizationReferencesStandardInputDialogs;
            }
        }
    }
}
