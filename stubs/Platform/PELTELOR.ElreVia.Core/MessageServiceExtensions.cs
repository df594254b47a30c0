// Stand-in for the host platform: the message service's short form of an error without a message key.
namespace PELTELOR.ElreVia.Core
{
    public static class MessageServiceExtensions
    {
        public static void Error(this IMessageService messageService, string stMessage)
        {
            messageService.Error(stMessage, null);
        }
    }
}
