/*
 * Defines the Iec104 root category, number 43400; the Ethernet category names its GUID as parent,
 * and it keeps the base defaults for icons and parent.
 */
namespace Protocols.Categories
{
    using System;
    using _3S.ElreVia.Core.Components;

    [TypeGuid("{edfc86c0-c449-471d-9b69-1ef7a0b5b1f0}")]
    public class Iec104Category : BaseCategory
    {
        public static readonly Guid CategoryGuid = new Guid(CategoryGuidText);

        public const string CategoryGuidText = "{edfc86c0-c449-471d-9b69-1ef7a0b5b1f0}";

        public override int Category => 43400;

        public override string Name => Strings.DeviceCategory_Iec104;
    }
}
