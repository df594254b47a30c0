namespace License.OccurrenceRegistry
{
    /// <summary>
    /// Loads a project's history from the project and saves it back.
    /// </summary>
    public interface IOccurrenceRegistryService
    {
        IOccurrenceRegistry LoadOrCreate(int projectHandle);

        void Save(int projectHandle, IOccurrenceRegistry registry);
    }
}
