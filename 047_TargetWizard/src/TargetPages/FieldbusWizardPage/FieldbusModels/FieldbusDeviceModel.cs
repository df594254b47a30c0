/*
 * Abstract base for the fieldbus choices on the wizard page. It holds names and an identification
 * whose Id, Type and Version feed the subclasses' XML.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using _3S.ElreVia.Core.Device;

namespace TargetWizard.TargetPages.FieldbusWizardPage.FieldbusModels
{
    public abstract class FieldbusDeviceModel
    {
        public IDeviceIdentification Identification { get; set; }

        public string DisplayName { get; set; }

        public string BaseName { get; set; }

        /// <summary>
        /// Id, Type and Version read through Identification, so they throw NullReferenceException
        /// on a model whose Identification is null.
        /// </summary>
        public string Id => Identification.Id;

        public int Type => Identification.Type;

        public string Version => Identification.Version;

        public bool HasChildren { get; set; }

        public abstract IEnumerable<XElement> ProcessFieldbusXml();

        public abstract void SetAsSelected();
    }
}
