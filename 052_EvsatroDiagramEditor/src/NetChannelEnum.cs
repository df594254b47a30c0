namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// Numbers start at 0 so the values can be used as zero-based net indexes (Net1 is 0, Net6 is
    /// 5); -1 marks that no net is chosen.
    /// </summary>
    public enum NetChannelEnum
    {
        NotSelected = -1,
        Net1 = 0,
        Net2 = 1,
        Net3 = 2,
        Net4 = 3,
        Net5 = 4,
        Net6 = 5,

        /// <summary>No net chosen: the name the behavioral hooks read.</summary>
        NONE = NotSelected
    }
}
