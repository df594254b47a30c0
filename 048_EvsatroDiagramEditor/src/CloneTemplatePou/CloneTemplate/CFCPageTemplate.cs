/*
 * Rewrites a paged CFC implementation when POUs are created from a template. IsMatch accepts only
 * objects that are CFC implementations and also support pages; CFCTemplate takes the non-paged
 * ones. ReplaceImplementation clones the object and, in the clone, swaps each old parameter string
 * for the new one at the same list position. It does this in every page's description and name and
 * in every text of each non-connection element, then returns the clone.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.CFCObject;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.ImplementationObject;

namespace Evsatro.DiagramEditor.CloneTemplatePou.CloneTemplate
{
    [TypeGuid("{1eb7c4d5-bc56-4723-a487-f3c3ca9db547}")]
    public class CFCPageTemplate : ICreatePousFromTemplateReplaceAll
    {
        /// <summary>
        /// Determines whether this instance is match.
        /// </summary>
        /// <param name="implementationObject">The implementation object.</param>
        /// <returns>true if the ImplementationObject is a CFC Page implementationObject; otherwise: false.</returns>
        public bool IsMatch(IImplementationObject implementationObject)
        {
            return (implementationObject is ICFCImplementationObject &&
                implementationObject is ICFCSupportsPages);
        }

        /// <summary>
        /// Replaces the implementation.
        /// </summary>
        /// <param name="implementationObject">The implementation object.</param>
        /// <param name="oldParameters">The old parameters.</param>
        /// <param name="newParameters">The new parameters.</param>
        public IImplementationObject ReplaceImplementation(IImplementationObject implementationObject, List<string> oldParameters, List<string> newParameters)
        {
            // The input must implement ICloneable, and its clone must implement
            // ICFCRoutingImplementationObject; otherwise this cast throws InvalidCastException.
            ICFCRoutingImplementationObject newImplementationObject =
                (ICFCRoutingImplementationObject)((ICloneable)implementationObject).Clone();
            // Each item is handled by kind: pages get their description and name rewritten,
            // connections are left untouched, and everything else is treated as an element whose
            // texts are rewritten.
            foreach (object item in newImplementationObject.Items)
            {
                ICFCPage page = item as ICFCPage;
                if (page != null)
                {
                    // Each new value is paired with oldParameters at its IndexOf position, so
                    // oldParameters needs at least as many entries. Duplicate new values all reuse
                    // the old value at the first match: old [A, B] with new [X, X] replaces A
                    // twice and never touches B.
                    foreach (string visibleText in newParameters)
                    {
                        // Replacements run one after another on the same text, and string.Replace
                        // matches substrings. A new value that contains a later old value is
                        // therefore replaced again: old [A, B] with new [B, C] turns A into C.
                        string newDescription =
                            page.Description.Text.Replace(oldParameters[newParameters.IndexOf(visibleText)],
                                                          visibleText);
                        page.Description.Text = newDescription;
                        string newName =
                            page.Name.Text.Replace(oldParameters[newParameters.IndexOf(visibleText)], visibleText);
                        page.Name.Text = newName;
                    }
                }
                else
                {
                    if (!(item is ICFCConnection))
                    {
                        // Any item that is neither a page nor a connection must be an ICFCElement,
                        // or this cast throws.
                        ICFCElement element = (ICFCElement) item;
                        foreach (ICFCText text in element.Texts)
                        {
                            foreach (string visibleText in newParameters)
                            {
                                string newText =
                                    text.Text.Replace(oldParameters[newParameters.IndexOf(visibleText)], visibleText);
                                text.Text = newText;
                            }
                        }
                    }
                }
            }
            return newImplementationObject;
        }
    }
}
