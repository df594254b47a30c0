/*
 * Adapts library manager nodes and items to one search interface exposing an id, child nodes and a
 * managed library. The node wrapper passes each member straight to its node. The item wrapper asks
 * its ApplicationLibrariesInfo for the node with the item's id the first time it needs it and
 * keeps the answer, so child nodes and the fallback library come from that node.
 */
using PELTELOR.ElreVia.UnitConversionObject;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.LibManObject;
using PELTELOR.ElreVia.Utilities;
using System.Collections.Generic;
using System.Diagnostics;

namespace PELTELOR.ElreVia.VisualObject
{
    interface ISearchLibManNode
    {
        long Id { get; }
        IEnumerable<ILibManNode> ChildNodes { get; }
        IManagedLibrary ManagedLibrary { get; }
    }

    internal class LibManNodeWrapper : ISearchLibManNode
    {
        private ILibManNode _base;

        internal LibManNodeWrapper(ILibManNode baseNode)
        {
            Debug.Assert(baseNode != null, "baseNode != null");
            _base = baseNode;
        }

        public long Id
        { 
            get
            {
 	            return _base.Id;
            }
        }

        public IEnumerable<ILibManNode> ChildNodes
        {
            get
            {
                return _base.ChildNodes;
            }
        }

        public IManagedLibrary ManagedLibrary
        {
            get
            {
                return _base.ManagedLibrary;
            }
        }
    }

    internal class LibManItemWrapper : ISearchLibManNode
    {
        private ILibManItem _base;
        private ApplicationLibrariesInfo _parent;
        /// <summary>
        /// Holds the node found for the item's id, and stays null when the search finds none.
        /// </summary>
        private ILibManNode _lazyNode;
        /// <summary>
        /// Kept apart from the node so a null result is also cached and FindLibManNodeById runs at
        /// most once per wrapper.
        /// </summary>
        private bool _lazyNodeSearched;

        internal LibManItemWrapper(ILibManItem item, ApplicationLibrariesInfo parent)
        {
            Debug.Assert(item != null, "item != null");
            Debug.Assert(parent != null, "parent != null");

            _base = item;
            _parent = parent;
        }

        private ILibManNode GetAccordingNode()
        {
            if (!_lazyNodeSearched)
            {
                _lazyNode = _parent.FindLibManNodeById(_base.Id);
                _lazyNodeSearched = true;
            }
            return _lazyNode;
        }

        public long Id
        {
            get
            {
 	            return _base.Id;
            }
        }

        public IEnumerable<ILibManNode> ChildNodes
        {
            get
            {
                ILibManNode node = GetAccordingNode();
                // An item with no matching node yields an empty sequence instead of null, so
                // callers can enumerate without a check.
                if (node == null)
                    return new ILibManNode[] {};

                return node.ChildNodes;
            }
        }

        public IManagedLibrary ManagedLibrary
        {
            get
            {
                IManagedLibManItem mli = _base as IManagedLibManItem;
                IPlaceholderLibManItem pli = _base as IPlaceholderLibManItem;

                // Fallback order is the item's own managed library, then a placeholder's effective
                // resolution, then the node's library. The result is null only when all three
                // miss.
                if (mli != null && mli.ManagedLibrary != null)
                    return mli.ManagedLibrary;

                if (pli != null && pli.EffectiveResolution != null)
                    return pli.EffectiveResolution;

                ILibManNode node = GetAccordingNode();
                if (node == null)
                    return null;

                return node.ManagedLibrary;
            }
        }
    }
}
