using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace Protocols.PreventModification
{
    /// <summary>
    /// A guard that counts the suspensions of each object, so nested writes resume it only when the
    /// outermost one ends. The registered guard is 015's PreventModificationObject, which also
    /// cancels the guarded modifications; one system instance serves the interface.
    /// </summary>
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

        public void ResumeAll()
        {
            _suspended.Clear();
            _suspendedAll = false;
        }

        public bool IsSuspended(Guid objectGuid)
        {
            return _suspendedAll || _suspended.ContainsKey(objectGuid);
        }

        private readonly List<Tuple<Type, ModificationOption, Predicate<IMetaObjectStub>>> _protections = new List<Tuple<Type, ModificationOption, Predicate<IMetaObjectStub>>>();

        public void Add(Type objectType, ModificationOption options, Predicate<IMetaObjectStub> predicate)
        {
            _protections.Add(Tuple.Create(objectType, options, predicate));
        }

        public void ResetAllProtections()
        {
            _protections.Clear();
        }

        private bool _suspendedAll;

        public void SuspendAll()
        {
            _suspendedAll = true;
        }

        public void Start()
        {
            ResumeAll();
        }
    }
}
