namespace Evsatro.DiagramEditor.IoSimulator
{
  using System.Collections.Generic;

  /// <summary>
  /// Interface for a service that manages <see cref="IoSimulatorMapping"/> during the session in the CDS-ide.
  /// </summary>
  public interface IStoreIoSimulatorMapping
  {
    /// <summary>
    /// Adds a new simulator mapping to an internal store.
    /// </summary>
    /// <param name="ioSimulatorMapping">The mapping that will be added.</param>
    void Add(IoSimulatorMapping ioSimulatorMapping);

    /// <summary>
    /// Clears the complete mapping store.
    /// </summary>
    void Clear();

    /// <summary>
    /// Gets all <see cref="IoSimulatorMapping"/> that were added before.
    /// </summary>
    /// <returns>A list of <see cref="IoSimulatorMapping"/>.</returns>
    List<IoSimulatorMapping> GetAllMappings();
  }
}
