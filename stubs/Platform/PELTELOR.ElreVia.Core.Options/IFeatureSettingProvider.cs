// Stand-in for the host platform: a feature setting (a switch the user may see and set) and the settings by id.
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.Options
{
    public enum FeatureSettingAccess
    {
        Hidden,
        ReadOnly,
        ReadWrite
    }

    public interface IFeatureSettingProvider
    {
        string Id { get; }
        Guid GroupProvider { get; }
        string Name { get; }
        string Description { get; }
        FeatureSettingAccess Access { get; }
        bool DefaultValue { get; }
        bool HookBeforeSet(bool bValue);
        void HookAfterSet(bool bValue);
        bool HookGet(bool bValue);
    }

    /// <summary>The values of the feature settings; unset ones have the provider's default, and the hooks run.</summary>
    public class FeatureSettings
    {
        private static readonly Dictionary<string, bool> s_values = new Dictionary<string, bool>();

        public bool Get(IFeatureSettingProvider provider)
        {
            bool bValue;
            return provider.HookGet(s_values.TryGetValue(provider.Id, out bValue) ? bValue : provider.DefaultValue);
        }

        public void Set(IFeatureSettingProvider provider, bool bValue)
        {
            if (provider.Access != FeatureSettingAccess.ReadWrite)
                throw new InvalidOperationException("The feature setting " + provider.Id + " cannot be set");
            s_values[provider.Id] = provider.HookBeforeSet(bValue);
            provider.HookAfterSet(s_values[provider.Id]);
        }
    }
}
