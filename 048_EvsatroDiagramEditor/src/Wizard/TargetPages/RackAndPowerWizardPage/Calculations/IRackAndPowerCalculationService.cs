/*
 * Calculates rack and power needs from the wizard page service, a rack, the power supply
 * identification and its redundancy flag, and returns the required modules grouped as a list of
 * lists, the same shape the module distributor returns.
 */
using _3S.ElreVia.Core.Device;
using DevicesShapeControllers.DevicesBase;
using Evsatro.DiagramEditor.Wizard.Hardware;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage.Calculations
{
    public interface IRackAndPowerCalculationService
    {
        IList<IList<IRequiredModule>> Execute(INextoWizardPageService wizardPageService, IRackBase rackBase, IDeviceIdentification powerSupplyIdentification, bool isPowerSupplyRedundant);
    }
}
