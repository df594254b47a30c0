/*
 * Runs one custom operation against an online device and returns an untyped result.
 */
using _3S.ElreVia.Core.Online;


namespace Evsatro.DiagramEditor.Plugin.Communication
{
    public interface ICustomService
    {
        object Execute(IOnlineDevice10 device);
    }
}
