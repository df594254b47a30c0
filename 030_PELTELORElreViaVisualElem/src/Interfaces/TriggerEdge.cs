namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The edge of the trigger variable that starts a trace recording.</summary>
    public enum TriggerEdge
    {
    }
}
