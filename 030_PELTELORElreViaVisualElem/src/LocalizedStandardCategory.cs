using System;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Provides the standard property category name for a given visu object.
    /// This will be defined by the package that is selected.
    /// "localized" uses the display string table of the stl.
    /// Fallback: english.
    /// </summary>
    internal static class LocalizedStandardCategory
    {
        /// <summary>
        /// The cached name is language-dependent, so a culture change resets it and the next call
        /// looks it up again.
        /// </summary>
        static LocalizedStandardCategory()
        {
            ComponentManager.Singleton.EffectiveCultureChanged += new EventHandler(OnCultureChanged);
        }


        private static string s_StandardCategory;

        /// <summary>
        /// Determines the user visible name of the standard category.
        /// </summary>
        internal static string GetStandardCategory(ITypeNodeTree tnt)
        {
            // The first name found is cached for all later trees until the culture changes,
            // whatever tree is passed.
            if (s_StandardCategory != null)
                return s_StandardCategory;
            // A null tree gives the fallback without caching it, so a later call with a real tree
            // can still find a localized name.
            if (tnt == null)
                return FALLBACK_CATEGORY;
            ITypeNodeVisitor visitor = new HelpVisitor();
            tnt.Accept(visitor);
            if (((HelpVisitor)visitor).Result != null)
            {
                s_StandardCategory = ((HelpVisitor)visitor).Result;
                return s_StandardCategory;
            }
            // The fallback is not cached either, so the search runs again on the next call.
            return FALLBACK_CATEGORY;
        }

        /// <summary>
        /// Handles the language change event.
        /// </summary>
        private static void OnCultureChanged(object sender, EventArgs e)
        {
            s_StandardCategory = null;
        }

        /// <summary>
        /// Fallback text
        /// </summary>
        private const string FALLBACK_CATEGORY = "Standard";

        #region HelpVisitor 

        /// <summary>
        /// Visitor implementation that looks for localized strings
        /// </summary>
        /// <seealso cref="LocalizedStandardCategory.GetStandardCategory"/>
        class HelpVisitor : ITypeNodeVisitor
        {
            public string Result
            {
                get { return _result; }
            }
            private string _result = null;

            /// <summary>
            /// default implementation for every type.
            /// </summary>
            void visitBase(ITypeNode node)
            {
                // Stops as soon as any node gives a result, so the first match in depth-first
                // order wins.
                if (_result == null)
                {
                    ITypeNode3 n3 = node as ITypeNode3;
                    if ((n3 != null) && (string.IsNullOrEmpty(n3.LibraryId) == false))
                    {
                        // The fallback English text doubles as the display text id looked up in
                        // the node's library.
                        string stResult = LocalizedProperties.Singleton.GetLocalizedName(n3.LibraryId, FALLBACK_CATEGORY);
                        if (string.IsNullOrEmpty(stResult) == false)
                            _result = stResult;
                    }
                    if (_result == null)
                    {
                        // Children are searched only when this node gave nothing; each child is
                        // assumed to be an ITypeNode.
                        foreach (object child in node)
                        {
                            ((ITypeNode)child).Accept(this);
                        }
                    }
                }
            }

            #region ITypeNodeVisitor Members
          
            /// <summary>
            /// Visits the specified node.
            /// </summary>
            public void visit(IStructuredTypeNode node)
            {
                visitBase(node);
            }

            /// <summary>
            /// Visits the specified node.
            /// </summary>
            public void visit(IArrayTypeNode node)
            {
                visitBase(node);
            }

            /// <summary>
            /// Visits the specified node.
            /// </summary>
            public void visit(IPointerTypeNode node)
            {
                visitBase(node);
            }

            /// <summary>
            /// Visits the specified node.
            /// </summary>
            public void visit(IBasicTypeNode node)
            {
                visitBase(node);
            }

            /// <summary>
            /// Visits the specified node.
            /// </summary>
            public void visit(IDynamicArrayNode node)
            {
                visitBase(node);
            }

            /// <summary>
            /// Visits the specified node.
            /// </summary>
            public void visit(IVisualizationNode node)
            {
                visitBase(node);
            }
            #endregion
        } 
        #endregion
    }

}
