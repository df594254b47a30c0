/*
 * Keeps message objects in a static dictionary under long handles: StoreMessageObject gives out
 * increasing handles starting at 1, and GetMessageObject maps a handle back to its object or to
 * null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable 1591 // disables warnings about missing XML documentation

namespace Evsatro.Devices
{
  /// <summary>
  /// Store for Compiler messages.
  /// </summary>
  public static class MessageStore
  {
    static Dictionary<long, object> _messageObjects = new Dictionary<long, object>();
    /// <summary>
    /// Next handle to give out; starting at 1 means handle 0 never names a stored message.
    /// </summary>
    static long _uniqueId = 1;

    /// <summary>
    /// Gets the message object.
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public static object GetMessageObject(long position)
    {
      // Unknown handles, such as 0, return null rather than throwing.
      if (_messageObjects.ContainsKey(position))
        return _messageObjects[position];
      return null;
    }

    /// <summary>
    /// Stores message object.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="position"></param>
    /// <param name="length"></param>
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Method needs to return more than one variable")]
    [Obsolete("This method gives a wrong comprehension of how Message Storage works and should not be used anymore.")]
    public static void StoreMessageObject(object message, out long position, out short length)
    {
      // Post-increment: the first call gets 1 and leaves 2 for the next.
      position = _uniqueId++;
      // Length is always 0 here.
      length = 0;
      _messageObjects[position] = message;
    }
  }
}

#pragma warning restore 1591 // restores warnings about missing XML documentation
