using _3S.ElreVia.Core.Objects;

namespace Protocols.AdjustingMappings
{
    /// <summary>
    /// A plug-in's factory of mapping adjusters: it gives an adjuster for a PLC (null when it has
    /// nothing to adjust there).
    /// </summary>
    public interface IMappingAdjusterFactory
    {
        IMappingAdjuster CreateFromReference(IMetaObjectStub plcStub);
    }

    /// <summary>Gives the adjusting arguments of a device below the PLC (null for a device it does not adjust).</summary>
    public interface IMappingAdjuster
    {
        IMappingAdjustArgs CreatesMappingAdjustArguments(IMetaObjectStub deviceStub);
    }
}
