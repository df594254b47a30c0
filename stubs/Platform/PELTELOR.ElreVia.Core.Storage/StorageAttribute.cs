// Stand-in for the host platform: the storage namespace, with the base of the attributes that say how a member of a
// stored object is archived (the attributes themselves stand in Core.Objects, where the callers look for them).
using System;

namespace PELTELOR.ElreVia.Core.Storage
{
    public abstract class StorageAttribute : Attribute
    {
    }
}
