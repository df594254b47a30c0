// Stand-in for the host platform: the well-known system instances (engine, message service).
namespace PELTELOR.ElreVia.Core
{
    public static class SystemInstances
    {
        private static IEngine s_engine;

        /// <summary>The engine; one is made on first use where no program has set it.</summary>
        public static IEngine Engine
        {
            get { return s_engine ?? (s_engine = new SystemEngine()); }
            set { s_engine = value; }
        }

        public static IMessageService MessageService { get; set; }
    }
}
