/*
 * Defines the Ethernet category, number 43410, placed under Iec104Category through
 * ParentDeviceCategory; the client and server categories in turn name this class's GUID as their
 * parent.
 */
namespace Protocols.Categories
{
    using System;
    using _3S.ElreVia.Core.Components;

    [TypeGuid("{91748aef-e877-487d-b599-5461f1cc4f4c}")]
    public class Iec104EthernetCategory : BaseCategory
    {
        public static readonly Guid CategoryGuid = new Guid(CategoryGuidText);

        public const string CategoryGuidText = "{91748aef-e877-487d-b599-5461f1cc4f4c}";

        public override int Category => 43410;

        public override string Name => Strings.DeviceCategory_Iec104Ethernet;

        public override Guid ParentDeviceCategory => Iec104Category.CategoryGuid;
    }
}
