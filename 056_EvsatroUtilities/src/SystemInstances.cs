/*
 * Gives static access to the engine, message storage, object manager and option storage. Each
 * getter reads the same-named member of AP on every call, so nothing is cached and callers always
 * get AP's current value.
 */
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Options;

namespace Evsatro.Utilities
{
    internal static class SystemInstances
    {
        public static IEngine Engine
        {
            get
            {
                return AP.Engine;
            }
        }
        public static IMessageStorage MessageStorage
        {
            get
            {
                return AP.MessageStorage;
            }
        }
        public static IObjectManager ObjectMgr
        {
            get
            {
                return AP.ObjectMgr;
            }
        }
        public static IOptionStorage OptionStorage
        {
            get
            {
                return AP.OptionStorage;
            }
        }


    }
}
