using System;

namespace CodeBase.Guids
{
    /// <summary>
    /// Fixed identifiers of platform objects: the workspace object every project holds, and the
    /// factory that creates tasks.
    /// </summary>
    public static class ObjectGuids
    {
        public static readonly Guid WorkspaceObjectGuid = new Guid("{3c5e8b2a-61f4-4d7e-9a0b-2f1c7d4e8a95}");

        public static readonly Guid TaskObjectFactoryGuid = new Guid("{b1f4a7c2-5d3e-4f86-a9b0-7c2d1e3f4a68}");
    }
}
