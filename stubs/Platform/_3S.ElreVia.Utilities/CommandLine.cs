// Stand-in for the host platform: the program's command line, switches ("--noUI") and options ("--profile=\"name\"").
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Utilities
{
    public class CommandLine
    {
        private readonly Dictionary<string, string> _options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CommandLine()
            : this(Environment.GetCommandLineArgs().Skip(1))
        {
        }

        public CommandLine(IEnumerable<string> arguments)
        {
            foreach (string argument in arguments)
            {
                string text = argument.TrimStart('-', '/');
                if (text.Length == argument.Length || text.Length == 0)
                {
                    continue;
                }
                int equals = text.IndexOf('=');
                if (equals < 0)
                {
                    _options[text] = null;
                }
                else
                {
                    _options[text.Substring(0, equals)] = text.Substring(equals + 1).Trim('"');
                }
            }
        }

        /// <summary>The names of the options and switches given.</summary>
        public ICollection<string> Options => _options.Keys;

        public bool ContainsSwitch(string name)
        {
            return _options.ContainsKey(name);
        }

        /// <summary>The option's value, or null if it is not given (or given as a switch).</summary>
        public string GetOptionValue(string name)
        {
            string value;
            return _options.TryGetValue(name, out value) ? value : null;
        }
    }
}
