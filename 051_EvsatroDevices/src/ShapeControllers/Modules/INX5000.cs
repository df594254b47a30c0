namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>The Ethernet expansion module (NX5000) as the verifiers of expansions see it.</summary>
    public interface INX5000
    {
        string DeviceId { get; }

        string Name { get; }
    }

    /// <summary>The Profibus master module (NX5001) as the verifiers of expansions see it.</summary>
    public interface INX5001
    {
        string DeviceId { get; }

        string Name { get; }
    }
}
