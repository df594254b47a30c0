using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Platform;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// The factory provides an ILibraryIdentifiers object which fits the current
    /// compiler environment
	/// </summary>
    public static class LibraryIdentifiersFactory
    {
        /// <summary>
        /// Creates the library identifies and returns an ILibraryIdentifiers object.
        /// </summary>
        /// <returns>new ILibraryIdentifiers object are fited to the environment</returns>
        public static ILibraryIdentifiers CreateLibraryIdentifiers()
        {
            ILibraryIdentifiers retVal;
            // compiler 3.2.1.20 + enables \\<namespace>\ handling
            if (!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 2, 1, 20))
            {
                //old publish symbols handling
                retVal = new PublishSymbolsLibraryIdentifiers();
            }
            else
            {
                // The constructor trims the prefix and makes sure it ends in a dot; this literal
                // already does, so it stays "VisuElems.".
                retVal = new NamespacePrefixedLibraryIdentifiers(@"VisuElems.");
            }
            // Raise Idents Changed event only if they have Changed (but this is for
            // future use now, because they cannot be changed now)
            if ((s_lastIdentifiers != null) && (!retVal.Equals(s_lastIdentifiers)))
            {
                // Stored before raising, so handlers that call back into the factory already find
                // the new identifiers.
                s_lastIdentifiers = retVal;
                RaiseLibraryIdentifersChanged();
            }
            s_lastIdentifiers = retVal;
            return retVal; 
        }

        /// <summary>
        /// The lastly created ILibraryIdentifiers
        /// Need to raise client used LibraryIdentifersChanged event.
        /// </summary>
        private static ILibraryIdentifiers s_lastIdentifiers;
        /// <summary>
        /// Handlers are held weakly, so subscribing does not keep the subscriber alive;
        /// CombineUnique keeps a handler from being added twice.
        /// </summary>
        private static WeakMulticastDelegate _ehLibraryIdentifiersChanged;
        /// <summary>
        /// The event is raised if the ILibraryIdentifiers have been changed since the last one (usually never)
        /// </summary>
        public static event EventHandler LibraryIdentifersChanged
        {
            add { _ehLibraryIdentifiersChanged = WeakMulticastDelegate.CombineUnique(_ehLibraryIdentifiersChanged, value); }
            remove { _ehLibraryIdentifiersChanged = WeakMulticastDelegate.Remove(_ehLibraryIdentifiersChanged, value); }
        }

        /// <summary>
        /// Raises the LibraryIdentifersChanged event.
        /// </summary>
        private static void RaiseLibraryIdentifersChanged()
        {
            // call all LibraryIdentifersChanged event handlers
            if (_ehLibraryIdentifiersChanged != null)
                _ehLibraryIdentifiersChanged.Invoke(new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// The library identifiers for the code of the given visualisation; the compiler version
        /// manager tells the compiler environment it is compiled in.
        /// </summary>
        public static ILibraryIdentifiers CreateLibraryIdentifiers(PELTELOR.ElreVia.Core.Objects.IMetaObject moVisu)
        {
            return CreateLibraryIdentifiers();
        }

    }
}
