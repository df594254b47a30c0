/*
 * Finds rack shape classes through reflection. It lists the types of the executing assembly whose
 * namespace equals the racks namespace, then matches the requested name as a substring of each
 * type name. ValidateRack and Rack apply the same rule, accepting a name only when exactly one
 * type matches, so any name that validates can also be passed to Rack.
 */
namespace Evsatro.Devices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    /// <summary>
    /// Helper class to get rack shapes.
    /// </summary>
    public static class RackHelper
    {
        /// <summary>
        /// This is compared ordinally and exactly against Type.Namespace, so types in
        /// sub-namespaces are not included.
        /// </summary>
        private const string ShapeRacksNameSpace = "Evsatro.Devices.ShapeControllers.Racks";

        /// <summary>
        /// Check if rack name is valid or not.
        /// </summary>
        /// <param name="rackName">Name of the rack.</param>
        /// <returns>True if success.</returns>
        public static bool ValidateRack(string rackName)
        {
            bool retValue = false;
            if (!string.IsNullOrEmpty(rackName))
            {
                // The match is a case-sensitive substring test. If types named Rack12 and
                // Rack12Ext both existed, the name "Rack12" would match two types and be rejected.
                if (Enumerable.Where(GetTypesInNamespace(ShapeRacksNameSpace), typeRack => typeRack.Name.Contains(rackName)).Count().Equals(1))
                {
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Get rack from name.
        /// </summary>
        /// <param name="rackName">Name of the rack.</param>
        /// <returns>Rack object.</returns>
        public static RackBase Rack(string rackName)
        {
            if (!string.IsNullOrEmpty(rackName))
            {
                IEnumerable<Type> types = Enumerable.Where(GetTypesInNamespace(ShapeRacksNameSpace), typeRack => typeRack.Name.Contains(rackName));

                if (Enumerable.Count(types).Equals(1))
                {
                    // CreateInstance needs a public parameterless constructor. The as cast yields
                    // null when the type is not a RackBase, so callers must handle null both here
                    // and for the no-match case.
                    return Activator.CreateInstance(Enumerable.First(types)) as RackBase;
                }
            }

            return null;
        }

        /// <summary>
        /// Get rack types.
        /// </summary>
        /// <param name="nameSpace">Namespace.</param>
        /// <returns>An array of types.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        private static Type[] GetTypesInNamespace(string nameSpace)
        {
            // The assembly's types are listed again on every call; nothing is cached.
            Assembly asm = Assembly.GetExecutingAssembly();

            return Enumerable.Where(asm.GetTypes(), t => String.Equals(t.Namespace, nameSpace, StringComparison.Ordinal)).ToArray();
        }
    }
}
