/*
 * Supplies the source lines of a script. A script stored in an existing file is read once and kept
 * under its path together with the file's last write time. Any other script is split from its code
 * text. CheckFileDates, whose signature fits an execution event, drops cached files that were
 * deleted or rewritten since. All access to the shared cache happens under a lock on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Scripting.Hosting;

namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>
    /// The source lines of scripts, for traces and messages. Lines of a file are cached with the
    /// file's date; CheckFileDates drops the entries whose file changed since.
    /// </summary>
    internal static class SourceLineCache
    {
        private sealed class Entry
        {
            internal DateTime FileDate;
            internal IList<string> Lines;
        }

        /// <summary>
        /// Paths compare ignoring case, so two spellings of one path share an entry.
        /// </summary>
        private static readonly Dictionary<string, Entry> s_cache = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);

        public static IList<string> GetSource(ScriptSource source)
        {
            string stPath = source.Path;
            try
            {
                if (!string.IsNullOrEmpty(stPath) && File.Exists(stPath))
                {
                    lock (s_cache)
                    {
                        Entry entry;
                        // A cached entry is returned without checking the date, so a file changed
                        // since then gives its old lines until CheckFileDates removes the entry.
                        if (!s_cache.TryGetValue(stPath, out entry))
                        {
                            entry = new Entry { FileDate = File.GetLastWriteTimeUtc(stPath), Lines = File.ReadAllLines(stPath) };
                            s_cache[stPath] = entry;
                        }
                        return entry.Lines;
                    }
                }
                // Line ends are normalized first, so "a\r\nb" gives ["a", "b"]; a trailing break
                // gives an empty last line.
                return source.GetCode().Replace("\r\n", "\n").Split('\n');
            }
            catch (Exception)
            {
                // Any read failure yields one line holding the error text instead of throwing.
                return new[] { Resources.ErrorReadingSourceLines };
            }
        }

        public static void CheckFileDates(object sender, ScriptExecutionEventArgs e)
        {
            lock (s_cache)
            {
                // Stale keys are collected first and removed afterwards, so the dictionary is not
                // changed while it is being enumerated.
                var stale = new List<string>();
                foreach (var kvp in s_cache)
                {
                    if (!File.Exists(kvp.Key) || File.GetLastWriteTimeUtc(kvp.Key) != kvp.Value.FileDate)
                        stale.Add(kvp.Key);
                }
                foreach (string stPath in stale)
                    s_cache.Remove(stPath);
            }
        }
    }
}
