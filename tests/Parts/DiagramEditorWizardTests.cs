/*
 * Checks that the redundancy updater writes the chosen target's cluster redundancy into the wizard
 * XML, using a target model built directly.
 */
using System;
using System.Reflection;
using System.Xml.Linq;
using CodeBase.Enuns;
using Evsatro.DiagramEditor.Wizard.Xml;
using NextoSet;
using TargetWizard.TargetModels;
using Utility.Xml;
using Xunit;

namespace Tests.Parts
{
    public class DiagramEditorWizardTests
    {
        [Fact]
        public void TheWizardXmlTellsTheClusterRedundancyOfTheChosenTarget()
        {
            var modelType = typeof(ITargetModel).Assembly.GetType("TargetWizard.TargetModels.TargetModel");
            // TargetModel is not public, so it is created by reflection: the name three times,
            // five nulls and the feature flags. Both redundancy flags must come out as
            // ClusterRedundancy, and a missing attribute reads as None.
            var model = (ITargetModel)Activator.CreateInstance(modelType, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null,
                new object[] { "NX3030", "NX3030", "NX3030", null, null, null, null, null, new object[] { TargetCpuFeatures.SupportRedundancy | TargetCpuFeatures.ClusterRedundancy } }, null);
            var wizardXml = new XElement("Wizard");

            new TargetWizardXmlUpdaterForRedundancy().UpdateXML(model, wizardXml);

            Assert.Equal(RedundancyInfoEnum.ClusterRedundancy, wizardXml.GetAttributeEnumByXPath("Nexto/Redundancy/@Type", RedundancyInfoEnum.None));
        }
    }
}
