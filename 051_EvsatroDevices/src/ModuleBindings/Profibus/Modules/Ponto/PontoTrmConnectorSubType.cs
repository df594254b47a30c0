namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    /// <summary>
    /// The connectors of a Ponto head's modules, by module type. The lower connector is the one the
    /// other bindings of the same heads name by its number, 36.
    /// </summary>
    public enum PontoTrmConnectorSubType
    {
        LowerConnectorR = 36,
    }
}
