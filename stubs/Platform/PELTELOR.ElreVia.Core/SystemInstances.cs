// Stand-in for the host platform: the well-known system instances (engine, message service).
namespace PELTELOR.ElreVia.Core
{
    public static class SystemInstances
    {
        public static IEngine Engine { get; set; }

        public static IMessageService MessageService { get; set; }
    }
}
