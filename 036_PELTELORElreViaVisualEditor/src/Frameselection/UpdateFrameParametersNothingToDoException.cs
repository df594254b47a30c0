namespace PELTELOR.ElreVia.VisualEditor.Frameselection
{
    using System;

    /// <summary>
    /// The frame's parameters dialog has nothing to offer (the frame shows no visualization with parameters to assign),
    /// so it is not shown. Written from its callers (the editor's frame selection treats it as a cancel).
    /// </summary>
    internal class UpdateFrameParametersNothingToDoException : Exception
    {
        public UpdateFrameParametersNothingToDoException()
            : base("The frame has no parameters to update.")
        {
        }
    }
}
