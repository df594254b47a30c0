using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;

namespace TargetWizard.TargetModels
{
    /// <summary>
    /// Adds each model the initializers name to the given list.
    /// </summary>
    internal class TargetWizardModelsBuilder : ITargetWizardModelsBuilder
    {
        private readonly IList<ITargetModel> models;

        public TargetWizardModelsBuilder(IList<ITargetModel> models)
        {
            Guard.IsNotNull(models);
            this.models = models;
        }

        public void AddModel(string name, string shortName, string detailedName, IDeviceIdentification deviceIdentification, string description, string category, string unavailableReason, string series, object[] options)
        {
            models.Add(new TargetModel(name, shortName, detailedName, deviceIdentification, description, category, unavailableReason, series, options));
        }
    }
}
