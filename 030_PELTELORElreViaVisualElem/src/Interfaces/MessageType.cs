// Written from its callers (036's VisualEditor): the mouse messages the editor hands its elements and renderers.
// The left button's press and release and the move carry the codes the editor's event queue gives them
// (LBUTTONDOWN 0x2, LBUTTONUP 0x4, MOUSEMOVED 0x10), under both names the editor uses for them.
namespace PELTELOR.ElreVia.VisualElem
{
    public enum MessageType
    {
        LDOWN = 0x000002,
        Down = LDOWN,
        LUP = 0x000004,
        Up = LUP,
        RDOWN = 0x000008,
        MOVE = 0x000010,
        Move = MOVE,
        MouseMove = MOVE,
        RUP = 0x000020,
        MouseDoubleClick = 0x000040,
        MouseOver = 0x000200,
        MouseHover = 0x000400,
        Drop = 0x000800,
        eReset = 0x001000
    }
}
