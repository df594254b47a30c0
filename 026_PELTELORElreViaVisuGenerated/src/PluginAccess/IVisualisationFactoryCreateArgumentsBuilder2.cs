using System;

namespace PELTELOR.ElreVia.VisuGenerated
{
    public interface IVisualisationFactoryCreateArgumentsBuilder2
    {
        /// <summary>The arguments for the visual object of the project, its references searched in the application.</summary>
        IVisualisationFactoryCreateArguments CreateInstance(int nProjectHandle, Guid gdVisualObject, Guid gdSearchApplication, Guid gdInterfaceApplication);
    }
}
