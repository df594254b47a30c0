using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace CodeBase.Helper
{
    /// <summary>
    /// Runs each hook once the platform has a system instance of the hook's interface: at once if
    /// it has one already, else when the instance is created.
    /// </summary>
    public class SystemInterfaceHooks
    {
        private readonly List<KeyValuePair<Type, Action>> _pending = new List<KeyValuePair<Type, Action>>();

        public void Add(Type systemInterface, Action hook)
        {
            _pending.Add(new KeyValuePair<Type, Action>(systemInterface, hook));
            if (_pending.Count == 1)
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated += OnSystemInstanceCreated;
            }
            RunAvailable();
        }

        private void OnSystemInstanceCreated(object sender, EventArgs e) => RunAvailable();

        private void RunAvailable()
        {
            foreach (KeyValuePair<Type, Action> entry in _pending.ToArray())
            {
                if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(entry.Key.FullName))
                {
                    _pending.Remove(entry);
                    entry.Value();
                }
            }
            if (_pending.Count == 0)
            {
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -= OnSystemInstanceCreated;
            }
        }
    }
}
