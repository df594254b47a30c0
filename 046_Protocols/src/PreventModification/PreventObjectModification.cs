using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace Protocols.PreventModification
{
    /// <summary>
    /// The object-modification guard: it counts the suspensions of each object, so nested writes
    /// resume the guard only when the outermost one ends.
    /// </summary>
    [TypeGuid("{3C7D1E52-9A4B-4F61-8E2D-5B0C6A7F1D39}")]
    [SystemInterface("Protocols.PreventModification.IPreventObjectModification")]
    public class PreventObjectModification : IPreventObjectModification
    {
        private readonly Dictionary<Guid, int> _suspended = new Dictionary<Guid, int>();

        public void Suspend(Guid objectGuid)
        {
            _suspended.TryGetValue(objectGuid, out int count);
            _suspended[objectGuid] = count + 1;
        }

        public void Resume(Guid objectGuid)
        {
            if (_suspended.TryGetValue(objectGuid, out int count))
            {
                if (count > 1)
                {
                    _suspended[objectGuid] = count - 1;
                }
                else
                {
                    _suspended.Remove(objectGuid);
                }
            }
        }

        public bool IsSuspended(Guid objectGuid)
        {
            return _suspended.ContainsKey(objectGuid);
        }
    }
}
