using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Which visualisations a client of a visualisation manager instantiates (written from its callers: the
    /// manager's target instantiation and the web visualisation's download); each later version adds what its
    /// callers test it for.
    /// </summary>
    public interface IVisualizationClientInstantiationInformation
    {
        ICollection<IVisualObjectId> GetActiveVisualizationsForClient(int nClientProjectHandle, Guid gdClient);
    }

    public interface IVisualizationClientInstantiationInformation2 : IVisualizationClientInstantiationInformation
    {
        /// <summary>Whether the client's visualisations open the standard input dialogs.</summary>
        bool StandardInputDialogsReferenced(int nClientProjectHandle, Guid gdClient);
    }

    public interface IVisualizationClientInstantiationInformation3 : IVisualizationClientInstantiationInformation2
    {
        /// <summary>Whether the client's visualisations open the user management's dialogs.</summary>
        bool UserManagementDialogsReferenced(int nClientProjectHandle, Guid gdClient);
    }

    public interface IVisualizationClientInstantiationInformation4 : IVisualizationClientInstantiationInformation3
    {
        /// <summary>How many instances of a visualisation the client creates, for the visualisations it sets a number for.</summary>
        Dictionary<IVisualObjectId, int> GetNumbersOfInstances(int nClientProjectHandle, Guid gdClient);
    }
}
