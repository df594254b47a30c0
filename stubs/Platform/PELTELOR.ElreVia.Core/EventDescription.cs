// Stand-in for the host platform: an input event (mouse or key) as it is handed on to a visualisation running
// online: its kind (the tag) and its two parameters (coordinates, key code and modifiers, or a character).
namespace PELTELOR.ElreVia.Core
{
    public struct EventDescription
    {
        public uint dwTag;
        public uint dwParam1;
        public uint dwParam2;
    }
}
