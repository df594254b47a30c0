namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of a switching element: its behaviour and the variable that deactivates its inputs.</summary>
    public interface ISwitchElementCreator
    {
        string DeactivateInputs { get; set; }

        VisuEnumSwitchBehaviour SwitchBehaviour { get; set; }
    }
}
