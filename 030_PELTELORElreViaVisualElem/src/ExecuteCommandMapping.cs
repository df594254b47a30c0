/*
 * Keeps a fixed, process-wide registry of executable commands, each stored as an item with a
 * display name and description read from resources plus its identifier. The static constructor
 * fills a hashtable keyed by identifier once, through CreateItem. FindByName then searches those
 * items by display name, and AllItems hands out a snapshot array.
 */
using System;
using System.Collections;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualElem
{
    #region class ExecuteCommandMapping

    internal class ExecuteCommandMapping
    {
        public ExecuteCommandMapping()
        {
        }

        #region consts

        public const string ExecuteClientProgram = "ExecuteClientProgram";
        public const string ExecutePLCProgram = "ExecutePlcProgram";
        public const string SelectRecipeDefinition = "SelectRecipeDefinition";
        public const string SelectRecipe = "SelectRecipe";
        public const string ReadRecipe = "ReadRecipe";
        public const string WriteRecipe = "WriteRecipe";
        public const string LoadRecipe = "LoadRecipe";
        public const string SaveRecipe = "SaveRecipe";
        public const string CreateRecipe = "CreateRecipe";
        public const string DeleteRecipe = "DeleteRecipe";
        public const string SaveRecipeAs = "SaveRecipeAs";
        public const string LoadRecipeFrom = "LoadRecipeFrom";
        public const string PrintCommand = "Print";
        internal const string NavigateURL = "NavigateURL";

        #endregion

        #region methods

        /// <summary>
        /// Linear scan over the registered items that compares the resource-provided display name,
        /// not the identifier key, ignoring case; for example "print" matches only if some item's
        /// localized name is "Print". Returns null when nothing matches, and if two items share a
        /// name, the one the hashtable enumerates first wins.
        /// </summary>
        public static ExecuteCommandMappingItem FindByName(string stName)
        {
            foreach (ExecuteCommandMappingItem item in s_htEntries.Values)
                if (string.Compare(item.CommandName, stName, StringComparison.OrdinalIgnoreCase) == 0)
                    return item;
            return null;
        }

        #endregion

        #region properties

        /// <summary>
        /// Each call copies the values into a new array, so callers can change it without touching
        /// the registry. Its order follows hashtable enumeration, not declaration order.
        /// </summary>
        public static ExecuteCommandMappingItem[] AllItems
        {
            get
            {
                ExecuteCommandMappingItem[] arr
                    = new ExecuteCommandMappingItem[ s_htEntries.Values.Count ];
                s_htEntries.Values.CopyTo(arr, 0);
                return arr;
            }
        }

        #endregion

        #region fields

        private static Hashtable s_htEntries;

        #endregion

        #region initialization

        static ExecuteCommandMapping()
        {
            // Runs once per process before the class is first used; keys are the identifier
            // constants, ten entries in all.
            s_htEntries = new CaseInsensitiveHashtable();

            s_htEntries[ ExecuteClientProgram ] = CreateItem(ExecuteClientProgram);
            s_htEntries[ ExecutePLCProgram ] = CreateItem(ExecutePLCProgram);
            s_htEntries[ ReadRecipe ] = CreateItem(ReadRecipe);
            s_htEntries[ WriteRecipe ] = CreateItem(WriteRecipe);
            s_htEntries[ CreateRecipe ] = CreateItem(CreateRecipe);
            s_htEntries[ DeleteRecipe ] = CreateItem(DeleteRecipe);
            s_htEntries[ SaveRecipeAs ] = CreateItem(SaveRecipeAs);
            s_htEntries[ LoadRecipeFrom ] = CreateItem(LoadRecipeFrom);
            s_htEntries[ PrintCommand ] = CreateItem(PrintCommand);
            s_htEntries[NavigateURL] = CreateItem(NavigateURL);
        }

        /// <summary>
        /// Builds resource keys by adding a suffix to the identifier; for example PrintCommand
        /// yields "Print_Name" and "Print_Description". The identifier is stored alongside the two
        /// looked-up strings.
        /// </summary>
        private static ExecuteCommandMappingItem CreateItem(string stIdent)
        {
            string stName = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), stIdent + "_Name");
            string stDesc = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), stIdent + "_Description");
            return new ExecuteCommandMappingItem(stName, stDesc, stIdent);
        }
 
        #endregion
    }

    #endregion
}
