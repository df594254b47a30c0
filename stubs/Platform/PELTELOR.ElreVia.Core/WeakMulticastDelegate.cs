// Stand-in for the host platform: a multicast delegate that holds its targets weakly.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PELTELOR.ElreVia.Core
{
    public class WeakMulticastDelegate
    {
        private readonly List<Entry> _entries = new List<Entry>();

        public static WeakMulticastDelegate CombineUnique(WeakMulticastDelegate weak, Delegate handler)
        {
            if (handler == null)
                return weak;
            weak = weak ?? new WeakMulticastDelegate();
            foreach (Delegate single in handler.GetInvocationList())
            {
                if (weak._entries.Exists(e => e.Matches(single)))
                    continue;
                weak._entries.Add(new Entry(single));
            }
            return weak;
        }

        public static WeakMulticastDelegate Remove(WeakMulticastDelegate weak, Delegate handler)
        {
            if (weak == null || handler == null)
                return weak;
            foreach (Delegate single in handler.GetInvocationList())
                weak._entries.RemoveAll(e => e.Matches(single));
            return weak._entries.Count == 0 ? null : weak;
        }

        public void Invoke(object[] args)
        {
            _entries.RemoveAll(e => !e.IsAlive);
            foreach (Entry entry in _entries.ToArray())
                entry.Invoke(args);
        }

        private class Entry
        {
            private readonly WeakReference _target;
            private readonly MethodInfo _method;

            public Entry(Delegate d)
            {
                _target = d.Target == null ? null : new WeakReference(d.Target);
                _method = d.Method;
            }

            public bool IsAlive => _target == null || _target.IsAlive;

            public bool Matches(Delegate d) => d.Method == _method && (_target == null ? d.Target == null : ReferenceEquals(_target.Target, d.Target));

            public void Invoke(object[] args)
            {
                object target = _target?.Target;
                if (_target != null && target == null)
                    return;
                try
                {
                    _method.Invoke(target, args);
                }
                catch (TargetInvocationException ex)
                {
                    throw ex.InnerException;
                }
            }
        }
    }
}
