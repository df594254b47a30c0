using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A visualization registered for an application: which object it is, in which project, and what it is
    /// used as. The registration code, the visualization manager and the web-visu cache key their entries
    /// by it.
    /// </summary>
    internal class VisuRegistrationObject
    {
        public VisuRegistrationObject(IMetaObject mo, VisualUsageType usage, Guid applicationGuid)
        {
            ProjectHandle = mo.ProjectHandle;
            ObjectGuid = mo.ObjectGuid;
            Usage = usage;
            ApplicationGuid = applicationGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        public VisualUsageType Usage { get; }

        public Guid ApplicationGuid { get; }
    }
}
