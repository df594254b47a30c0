namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// The dialog that edits a trend recording's trace configuration. Members written from their callers (the visual
    /// editor opens it for the recording of the selected trend element).
    /// </summary>
    public interface ITraceConfigDialog4
    {
        /// <summary>Sets the dialog up for the packet of the recording the element is linked to.</summary>
        void Initialize(int nProjectHandle, System.Guid gdApplication, System.Guid gdObject, PELTELOR.ElreVia.TrendRecordingObjects.ITrendRecordingPacket packet, IVisualElem element);

        /// <summary>Shows the dialog modally in front of the owner and keeps its position for the next time.</summary>
        System.Windows.Forms.DialogResult ShowDialogAndStorePosition(System.Windows.Forms.IWin32Window owner);
    }
}
