/*
 * A fieldbus slave choice with an instance count and an optional maximum. It emits one identical
 * Fieldbus element per counted instance.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using CommunityToolkit.Diagnostics;
using TargetWizard.Fieldbuses;

namespace TargetWizard.TargetPages.FieldbusWizardPage.FieldbusModels
{
    public class FieldbusSlaveModel
        : FieldbusDeviceModel
    {
        private int? maxCount;
        /// <summary>
        /// Starting at 0 means a slave that was never selected emits no XML.
        /// </summary>
        private int? count = 0;

        public FieldbusSlaveModel(IWizardFieldbusSlave slave)
        {
            DisplayName = slave.DisplayName;
            BaseName = slave.BaseName;
            Identification = slave.Identification;
            maxCount = slave.MaxCount;
            HasChildren = false;
        }

        /// <summary>
        /// A missing maximum means no limit and is exposed as int.MaxValue.
        /// </summary>
        public int MaxCount => maxCount ?? int.MaxValue;

        public int? Count
        {
            get => count;
            // Null is stored as 0, so Count never returns null.
            set => count = value ?? 0;
        }

        public override IEnumerable<XElement> ProcessFieldbusXml()
        {            
            // Example: with Count 3 the loop yields three identical Fieldbus elements; with 0 it
            // yields none.
            for(var i = 0; i < Count; ++i)
            {
                var slaveXml = new XElement("Fieldbus", 
                    new XAttribute("Id", Id),
                    new XAttribute("Type", Type),
                    new XAttribute("Name", BaseName),
                    new XAttribute("Version", Version));

                yield return(slaveXml);
            }
        }

        public override void SetAsSelected()
        {
            // Selecting a slave always resets it to exactly one instance.
            Count = 1;
        }
    }
}
