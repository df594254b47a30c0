/*
 * A fieldbus master choice that owns one slave model per slave of the master. It emits a single
 * Fieldbus element that holds every slave's elements. The name-only constructor builds the "none"
 * entry, which has no identification and no children.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using CommunityToolkit.Diagnostics;
using TargetWizard.Fieldbuses;

namespace TargetWizard.TargetPages.FieldbusWizardPage.FieldbusModels
{
    public class FieldbusMasterModel
        : FieldbusDeviceModel
    {
        public ObservableCollection<FieldbusDeviceModel> FieldbusSlaveModels { get; } = new();

        public FieldbusMasterModel(IWizardFieldbusMaster master)
        {
            BaseName = master.BaseName;
            DisplayName = master.DisplayName;
            Identification = master.Identification;

            foreach (var slave in master.Slaves)
            {
                FieldbusSlaveModels.Add(new FieldbusSlaveModel(slave));
            }

            // HasChildren gates all XML output, so a master without slaves writes nothing.
            HasChildren = FieldbusSlaveModels.Count > 0;
        }

        public FieldbusMasterModel(string name)
        {
            DisplayName = name;
            BaseName = name;
        }

        public override IEnumerable<XElement> ProcessFieldbusXml()
        {
            // The name-only instance keeps HasChildren false, so this early exit also stops Id
            // from being read on its null Identification.
            if (!HasChildren)
            {
                yield break;
            }

            var masterXml = new XElement("Fieldbus", 
                new XAttribute("Id", Id),
                new XAttribute("Type", Type),
                new XAttribute("Name", BaseName),
                new XAttribute("Version", Version));

            foreach(var slave in FieldbusSlaveModels)
            {
                // Each slave adds as many elements as its Count, so slaves left at 0 add nothing.
                masterXml.Add(slave.ProcessFieldbusXml());
            }

            yield return(masterXml);
        }

        public override void SetAsSelected()
        {
        }
    }
}
