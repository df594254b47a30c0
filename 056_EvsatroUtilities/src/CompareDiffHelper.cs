using _3S.ElreVia.Core;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Utilities
{
    /// <summary>
    /// This class is the helper class to help for the compare diff function
    /// such like checking if the compare diff view is open and etc 
    /// </summary>
    public static class CompareDiffHelper
    {
        /// <summary>
        /// Looking for compare diff view and throw a exception if it is open
        /// </summary>
        [SuppressMessage(
           "Microsoft.Globalization",
           "CA1307:SpecifyStringComparison",
           Justification = "TODO: Fix and remove this when possible.")]
        public static void LookingForCompareDiffView()
        {
            // Every view in the frame is checked, so one open compare view anywhere blocks the
            // caller.
            foreach (var view in AP.Deps.Engine.Frame.GetViews())
            {
                // Only the exact simple type name is compared, so a subclass or a type with any
                // other name is not detected, whatever its namespace.
                if (view.GetType().Name.Equals("DiffView"))
                {
                    // Throwing the cancel exception aborts the calling operation as if the user
                    // had cancelled it.
                    throw new CancelledByUserException();
                }
            }
        }
    }
}
