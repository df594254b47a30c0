namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Written from its caller (VisualEditor.SetPacket, which applies it with Redo and then records it): puts a new
    /// trace packet into the packet container that a member of an element holds; undo puts the old packet back.
    /// </summary>
    internal sealed class ModifyTraceMgrPacketContainerAction : IUndoableAction
    {
        private VisualEditor _editor;
        private int _nId;
        private string _stMember;
        private ITraceMgrPacket _oldPacket;
        private ITraceMgrPacket _newPacket;

        internal ModifyTraceMgrPacketContainerAction(VisualEditor editor, int nId, string stVisualElemMember, ITraceMgrPacket oldPacket, ITraceMgrPacket newPacket)
        {
            _editor = editor;
            _nId = nId;
            _stMember = stVisualElemMember;
            _oldPacket = oldPacket;
            _newPacket = newPacket;
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Undo()
        {
            return SetPacket(_oldPacket);
        }

        public object Redo()
        {
            return SetPacket(_newPacket);
        }

        private object SetPacket(ITraceMgrPacket packet)
        {
            _editor.GetObjectToModify();
            IVisualElem elem = _editor.FindElementById(_nId);
            IVisualElemMember member = (elem != null) ? elem.GetVisualElemMember(_stMember) : null;
            ITraceMgrPacketContainer container = (member != null) ? member.Value as ITraceMgrPacketContainer : null;
            if (container == null)
                return null;
            container.Packet = packet;
            elem.Update(VisualUpdateFlags.None);
            return elem;
        }
    }
}
