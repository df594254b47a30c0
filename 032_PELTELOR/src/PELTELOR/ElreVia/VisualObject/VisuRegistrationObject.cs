using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A visualization registered for an application: which object it is, in which project, and what it is
    /// used as. The registration code, the visualization manager and the web-visu cache key their entries
    /// by it.
    /// </summary>
    public class VisuRegistrationObject
    {
        public VisuRegistrationObject(IMetaObject mo, VisualUsageType usage, Guid applicationGuid)
        {
            ProjectHandle = mo.ProjectHandle;
            ObjectGuid = mo.ObjectGuid;
            PouName = Common.GetVisuTypename(mo.Name);
            VisualizationName = mo.Name;
            Usage = usage;
            ApplicationGuid = applicationGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        public VisualUsageType Usage { get; }

        public Guid ApplicationGuid { get; }

        /// <summary>The name of the visualisation's function block type.</summary>
        public string PouName { get; }

        /// <summary>The name of the instance the registration declares of the type (dots of a qualified name as underscores).</summary>
        public string InstanceName
        {
            get { return "__VisuInstance_" + PouName.Replace('.', '_'); }
        }

        /// <summary>How many instances of the visualisation are registered.</summary>
        public int NumberOfInstances { get; } = 1;

        /// <summary>The visualisation the id names, registered as what its object says it is used as.</summary>
        public VisuRegistrationObject(IVisualObjectId visu, Guid applicationGuid)
            : this(APEnvironment.ObjectMgr.GetObjectToRead(visu.ProjectHandle, visu.VisualObject), applicationGuid)
        {
        }

        /// <summary>The visualisation the id names, registered with that many instances.</summary>
        public VisuRegistrationObject(IVisualObjectId visu, Guid applicationGuid, int nInstances)
            : this(visu, applicationGuid)
        {
            NumberOfInstances = nInstances;
        }

        private VisuRegistrationObject(IMetaObject mo, Guid applicationGuid)
            : this(mo, Utilities.DeriveUsageType(mo), applicationGuid)
        {
        }

        /// <summary>The visualisation's object name.</summary>
        public string VisualizationName { get; }

        /// <summary>The name of the file the web visualisation's XML of the visualisation is downloaded as; set by the download.</summary>
        public string XmlFileName { get; set; }
    }
}
