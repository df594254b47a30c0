/*
 * Maps a POU name to the object service that manages that POU. It uses a fixed table of three
 * names, or an injected table, and answers only exact lookups.
 */
using System.Collections.Generic;
using Protocols.PreventModification;
using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Wizard.Services.Objects
{
    internal class PouServiceProvider : IPouServiceProvider
    {
        private readonly IReadOnlyDictionary<string, IObjectService> services;

        public PouServiceProvider()
        {
            // Uses the default string comparer, so names must match exactly in case: "MainPrg" is
            // found, "mainprg" is not.
            services = new Dictionary<string, IObjectService>
                       {
                           {"UserPrg", ProjectProgramming.UserPrgPouService},
                           {"StartPrg", ProjectProgramming.StartPrgPouService},
                           {"MainPrg", ProjectProgramming.MainPrgPouService},
                       };
        }

        /// <summary>
        /// Lets callers supply their own lookup table; the table is used as given, with no null
        /// check.
        /// </summary>
        internal PouServiceProvider(IReadOnlyDictionary<string, IObjectService> testServices)
        {
            services = testServices;
        }

        /// <summary>
        /// Returns false with a null service for any name missing from the table.
        /// </summary>
        public bool TryGetService(string pouName, out IObjectService service)
        {
            return services.TryGetValue(pouName, out service);
        }
    }
} 
