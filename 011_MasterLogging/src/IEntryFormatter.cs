/*
 * Turns one entry's level, time, tag and properties into a line of text.
 */
using System;
using System.Collections.Generic;

namespace MasterLogging
{
    public interface IEntryFormatter
    {
        string FormatEntry(int level, DateTime timeStamp, string tag, IEnumerable<LogProperty> properties);
    }
}
