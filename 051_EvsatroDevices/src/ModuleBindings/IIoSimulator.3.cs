namespace Evsatro.Devices.ModuleBindings
{
	/// <summary>
	/// Simulator interface used in the Variable Mapping Component
	/// </summary>
    public interface IIoSimulator
    {
		/// <summary>
		/// Returns true if the simulation item is digital.
		/// Parameter for the visibility of the SetForce and WriteValue functionality in the Variable Mapping Component
		/// </summary>
        bool IsDigital { get; }
    }
}
