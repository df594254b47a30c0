namespace License.OccurrenceRegistry
{
    /// <summary>
    /// What happened to the project.
    /// </summary>
    public enum OccurrenceActionEnum
    {
        Created,
        Saved,
        Updated,
        ConvertToBaseType,
        UpdateDevice,
    }
}
