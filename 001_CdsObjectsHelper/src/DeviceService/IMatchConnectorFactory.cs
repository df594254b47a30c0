/*
 * Turns a module type number into a criteria that matches connectors.
 */
namespace DeviceService
{
    public interface IMatchConnectorFactory
    {
        MatchConnectorCriteria Create(int moduleType);
    }
}
