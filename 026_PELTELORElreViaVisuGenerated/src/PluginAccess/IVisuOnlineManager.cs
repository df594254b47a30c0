using PELTELOR.ElreVia.ConvertedIECCode;

namespace PELTELOR.ElreVia.VisuGenerated
{
    /// <summary>Monitors the variables that a running visualisation's elements read.</summary>
    public interface IVisuOnlineManager
    {
        /// <summary>Monitors the variable (an IEC expression) for the element; its value is read through the result.</summary>
        IVisuOnlineVariable RegisterVariable(IVisualElementIEC visualElementIEC, string stVariable, IGlobalContext globalContext);
    }

    /// <summary>A variable monitored for an element of a running visualisation.</summary>
    public interface IVisuOnlineVariable
    {
        /// <summary>Whether the variable's value could be read.</summary>
        bool IsGood(IGlobalContext globalContext);

        double GetValueAsDouble(IGlobalContext globalContext);
    }

    /// <summary>An online manager set up for its visualisation (what a complex element call's parameters hand on).</summary>
    public interface IVisuOnlineManagerInitialized : IVisuOnlineManager
    {
    }
}
