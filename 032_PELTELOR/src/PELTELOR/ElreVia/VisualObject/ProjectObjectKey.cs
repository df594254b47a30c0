/*
 * Pairs a project handle with an object guid as a value type with value equality, so it can serve
 * as a dictionary or set key. The typed Equals avoids boxing, and the object overload unboxes only
 * after an is check.
 */
using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>An object of a project: equal when project handle and object guid are.</summary>
    internal struct ProjectObjectKey : IEquatable<ProjectObjectKey>
    {
        public ProjectObjectKey(int nProjectHandle, Guid gdObject)
        {
            ProjectHandle = nProjectHandle;
            ObjectGuid = gdObject;
        }

        public readonly int ProjectHandle;

        public readonly Guid ObjectGuid;

        public bool Equals(ProjectObjectKey other)
        {
            return ProjectHandle == other.ProjectHandle && ObjectGuid == other.ObjectGuid;
        }

        public override bool Equals(object obj)
        {
            return obj is ProjectObjectKey && Equals((ProjectObjectKey)obj);
        }

        public override int GetHashCode()
        {
            // The hash is the XOR of the two parts, so with handle 0 it is just the guid's hash.
            return ObjectGuid.GetHashCode() ^ ProjectHandle;
        }
    }
}
