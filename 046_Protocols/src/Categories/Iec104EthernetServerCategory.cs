/*
 * Defines the server category, number 43411, also nested under Iec104EthernetCategory, so it sits
 * beside the client category (43415) in the hierarchy rooted at Iec104Category.
 */
namespace Protocols.Categories
{
    using System;
    using _3S.ElreVia.Core.Components;

    [TypeGuid("{e9aed154-d9c7-4af3-bc05-43742ff7af27}")]
    public class Iec104EthernetServerCategory : BaseCategory
    {
        public static readonly Guid CategoryGuid = new Guid(CategoryGuidText);

        public const string CategoryGuidText = "{e9aed154-d9c7-4af3-bc05-43742ff7af27}";

        public override int Category => 43411;

        public override string Name => Strings.DeviceCategory_Iec104EthernetServer;

        public override Guid ParentDeviceCategory => Iec104EthernetCategory.CategoryGuid;
    }
}
