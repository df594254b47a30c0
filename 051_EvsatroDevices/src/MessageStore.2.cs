/*
 * Keeps message objects in a static map under increasing ids starting at 1 and hands back each id
 * as its position; an unknown id returns null.
 */
using System.Collections.Generic;

namespace Evsatro.Devices
{
    public static class MessageStore
    {
        private static Dictionary<long, object> _messageObjects = new Dictionary<long, object>();
        private static long _uniqueId = 1;

        public static object GetMessageObject(long position)
        {
            if (_messageObjects.ContainsKey(position))
            {
                return _messageObjects[position];
            }
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Method needs to return more than one variable")]
        public static void StoreMessageObject(object message, out long position, out short length)
        {
            position = _uniqueId++;
            // The reported length is always zero.
            length = 0;
            _messageObjects[position] = message;
        }
    }
}
