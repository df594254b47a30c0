using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A visualization the collector found for an application, and how it is reached: directly (below the
    /// application), through frames only, or by an instance. Written from its callers (VisualizationCollector,
    /// VisuDownload, VisualManagerObject.Visualizations); two references are equal when they name the same
    /// object of the same project.
    /// </summary>
    public class VisualizationReference : IVisualObjectId
    {
        public VisualizationReference(Guid objectGuid, int nProjectHandle, bool bDirectlyReferenced, bool bReferencedByFrameOnly, Guid applicationGuid)
        {
            ObjectGuid = objectGuid;
            ProjectHandle = nProjectHandle;
            DirectlyReferenced = bDirectlyReferenced;
            ReferencedByFrameOnly = bReferencedByFrameOnly;
            ApplicationGuid = applicationGuid;
        }

        public Guid ObjectGuid { get; }

        public int ProjectHandle { get; }

        public Guid VisualObject
        {
            get { return ObjectGuid; }
        }

        public Guid ApplicationGuid { get; }

        public bool DirectlyReferenced { get; }

        public bool ReferencedByFrameOnly { get; set; }

        public bool ReferencedByInstance { get; set; }

        public ReferencingFlags ReferencingFlags { get; set; }

        /// <summary>What the visualization is used as, from its object's properties.</summary>
        public VisualUsageType UsageType
        {
            get { return Utilities.DeriveUsageType(APEnvironment.ObjectMgr.GetObjectToRead(ProjectHandle, ObjectGuid)); }
        }

        /// <summary>The name of the visualization's object.</summary>
        public string VisualizationName
        {
            get { return APEnvironment.ObjectMgr.GetMetaObjectStub(ProjectHandle, ObjectGuid).Name; }
        }

        public override bool Equals(object obj)
        {
            VisualizationReference other = obj as VisualizationReference;
            return other != null && other.ObjectGuid == ObjectGuid && other.ProjectHandle == ProjectHandle;
        }

        public override int GetHashCode()
        {
            return ObjectGuid.GetHashCode() ^ ProjectHandle.GetHashCode();
        }
    }
}
