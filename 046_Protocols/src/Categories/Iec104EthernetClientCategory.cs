/*
 * Defines the client category, number 43415, nested under Iec104EthernetCategory through
 * ParentDeviceCategory; the TypeGuid attribute and CategoryGuidText carry the same GUID string.
 */
namespace Protocols.Categories
{
    using System;
    using _3S.ElreVia.Core.Components;

    [TypeGuid("{a1bc4077-ecfd-4bc6-85fe-deed79efa901}")]
    public class Iec104EthernetClientCategory : BaseCategory
    {
        public static readonly Guid CategoryGuid = new Guid(CategoryGuidText);

        public const string CategoryGuidText = "{a1bc4077-ecfd-4bc6-85fe-deed79efa901}";

        public override int Category => 43415;

        public override string Name => Strings.DeviceCategory_Iec104EthernetClient;

        public override Guid ParentDeviceCategory => Iec104EthernetCategory.CategoryGuid;
    }
}
