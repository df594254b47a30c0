/*
 * Immutable value describing where inside a project object a message points, compared by value.
 */
using System;
using CodeObject;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Utilities;

namespace CdsObjectsHelper.Messages
{
    internal class SourcePosition : ISourcePosition, IEquatable<SourcePosition>
    {
        public SourcePosition(ObjectRef objectRef, long position, short positionOffset, short length)
        {
            // Only the handle and GUID of the reference are kept, not the reference itself.
            ProjectHandle = objectRef.ProjectHandle;
            ObjectGuid = objectRef.ObjectGuid;
            Position = position;
            PositionOffset = positionOffset;
            Length = length;
            // The combined value is computed once here, and equality and hashing use it instead of
            // Position and PositionOffset separately. Two instances whose parts differ but combine
            // to the same value therefore compare equal.
            PositionCombination = PositionHelper.CombinePosition(position, positionOffset);
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        public long Position { get; }

        public short PositionOffset { get; }

        public long PositionCombination { get; }

        public short Length { get; }

        public bool Equals(SourcePosition? other)
        {
            if (other is null)
                return false;
            // The class has no == overload, so this is a reference check that short-circuits
            // comparing an instance with itself.
            if (this == other)
                return true;

            return
                ProjectHandle == other.ProjectHandle &&
                ObjectGuid == other.ObjectGuid &&
                PositionCombination == other.PositionCombination &&
                Length == other.Length;
        }

        public override bool Equals(object? obj) => Equals(obj as SourcePosition);

        /// <summary>
        /// Hashes the same four fields that Equals compares, so equal instances get equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode() => (ProjectHandle, ObjectGuid, PositionCombination, Length).GetHashCode();
    }
}
