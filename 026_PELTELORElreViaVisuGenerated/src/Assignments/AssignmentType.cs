namespace PELTELOR.ElreVia.VisuGenerated.Assignments
{
    /// <summary>
    /// The kind of an assignment.
    /// </summary>
    enum AssignmentType
    {
        Initialize = 0,
        Update = 1,
        /// <summary>
        /// Numeric values are fixed explicitly; renumbering changes how stored values are read.
        /// </summary>
        ConstantWithOptionalExpression = 2,
    }
}
