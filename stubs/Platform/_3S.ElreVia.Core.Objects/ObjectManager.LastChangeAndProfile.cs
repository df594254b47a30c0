// Stand-in for the host platform: when each project of the in-memory object manager last changed
// (ObjectManager.cs notes each add, save, rename and remove), and the profile each project is
// stored with: the one active when its first object was added.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        private readonly Dictionary<int, DateTime> _lastChanges = new Dictionary<int, DateTime>();

        private readonly Dictionary<int, (Profile, string)> _profiles = new Dictionary<int, (Profile, string)>();

        public DateTime GetLastChange(int nProjectHandle) => _lastChanges.TryGetValue(nProjectHandle, out DateTime lastChange) ? lastChange : DateTime.MinValue;

        public void GetProfile(int nProjectHandle, out Profile profile, out string stProfileName)
        {
            _profiles.TryGetValue(nProjectHandle, out var stored);
            (profile, stProfileName) = stored;
        }

        private void Changed(int projectHandle)
        {
            _lastChanges[projectHandle] = DateTime.Now;
            if (!_profiles.ContainsKey(projectHandle))
            {
                _profiles[projectHandle] = (ComponentManager.Singleton?.ActiveProfile, ComponentManager.Singleton?.ActiveProfileName);
            }
        }
    }
}
