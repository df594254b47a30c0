/*
 * Builds a connector criteria that accepts a connector whose module type equals the number
 * captured in the closure.
 */
using _3S.ElreVia.Core.Components;

namespace DeviceService.Services
{
    [TypeGuid("{0E7D4A92-6C15-4B38-A2F9-8D1E5B3C7A04}")]
    internal class MatchConnectorFactory : IMatchConnectorFactory
    {
        public MatchConnectorCriteria Create(int moduleType)
        {
            return connector => connector.ModuleType == moduleType;
        }
    }
}
