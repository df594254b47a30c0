namespace Evsatro.DiagramEditor.Verifications
{
    using global::CdsObjectsHelper.Objects;

    /// <summary>
    /// This interface contains behavior to perform checks on profinet intervals.
    /// </summary>
    public interface ISupportsOemProfinetIntervalRules
    {
        /// <summary>
        /// Perform the profinet interval verifications based on a finder.
        /// </summary>
        /// <param name="finder">The finder service - used to find stuff in the project application structure.</param>
        /// <returns>Returns true if all of the profinet interval check pass; false otherwise.</returns>
        bool Execute(IFinder finder);
    }
}
