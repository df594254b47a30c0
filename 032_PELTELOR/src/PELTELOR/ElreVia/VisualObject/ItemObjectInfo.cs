/*
 * Keeps only the pool's project handle and object guid, not the pool itself, plus the item id, so
 * instances compare by value. A null image pool throws in the constructor.
 */
using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>One item of an image pool: the pool object and the item's id (equal when both are).</summary>
    public class ItemObjectInfo
    {
        public ItemObjectInfo(IMetaObject imagePool, string stItemId)
        {
            ProjectHandle = imagePool.ProjectHandle;
            ObjectGuid = imagePool.ObjectGuid;
            ItemId = stItemId;
        }

        public int ProjectHandle { get; private set; }

        public Guid ObjectGuid { get; private set; }

        public string ItemId { get; private set; }

        public override bool Equals(object obj)
        {
            ItemObjectInfo other = obj as ItemObjectInfo;
            return other != null && other.ProjectHandle == ProjectHandle && other.ObjectGuid == ObjectGuid && other.ItemId == ItemId;
        }

        public override int GetHashCode()
        {
            // ProjectHandle is left out of the hash, which still gives equal objects equal hashes.
            // A null ItemId hashes as "", so null and "" collide here while Equals, using string
            // ==, tells them apart.
            return ObjectGuid.GetHashCode() ^ (ItemId ?? string.Empty).GetHashCode();
        }
    }
}
