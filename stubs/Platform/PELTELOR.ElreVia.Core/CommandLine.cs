// Stand-in for the host platform: the parsed command line (--option=value, --switch, subjects).
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core
{
    public class CommandLine
    {
        private readonly Dictionary<string, string> _options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _switches = new List<string>();
        private readonly List<string> _subjects = new List<string>();

        public CommandLine()
            : this(SkipProgram(Environment.GetCommandLineArgs()))
        {
        }

        public CommandLine(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.StartsWith("--"))
                {
                    int eq = arg.IndexOf('=');
                    if (eq > 0)
                        _options[arg.Substring(2, eq - 2)] = arg.Substring(eq + 1).Trim('"');
                    else
                        _switches.Add(arg.Substring(2));
                }
                else
                {
                    _subjects.Add(arg);
                }
            }
        }

        public IEnumerable<string> Options => _options.Keys;

        public IEnumerable<string> Switches => _switches;

        public IEnumerable<string> Subjects => _subjects;

        public string GetOptionValue(string stOption)
        {
            string value;
            return _options.TryGetValue(stOption, out value) ? value : null;
        }

        public bool HasOption(string stOption) => _options.ContainsKey(stOption);

        public bool HasSwitch(string stSwitch) => _switches.Exists(s => string.Equals(s, stSwitch, StringComparison.OrdinalIgnoreCase));

        private static string[] SkipProgram(string[] args)
        {
            // the first argument is the program itself
            string[] rest = new string[Math.Max(0, args.Length - 1)];
            Array.Copy(args, 1, rest, 0, rest.Length);
            return rest;
        }
    }
}
