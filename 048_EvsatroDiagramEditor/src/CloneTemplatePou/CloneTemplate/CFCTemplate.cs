using System;
using System.Collections.Generic;
using _3S.ElreVia.CFCObject;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.ImplementationObject;

namespace Evsatro.DiagramEditor.CloneTemplatePou.CloneTemplate
{
    /// <summary>
    /// Matches CFC implementations without pages only, so it never overlaps with CFCPageTemplate.
    /// </summary>
    [TypeGuid("{328e5fa0-b687-4b2c-a86b-5c068dcc493f}")]
    public class CFCTemplate : ICreatePousFromTemplateReplaceAll
    {
        /// <summary>
        /// Determines whether this instance is standard.
        /// </summary>
        /// <param name="implementationObject">The implementation object.</param>
        /// <returns>true if the ImplementationObject is a standard CFC ImplementationObject; otherwise: false.</returns>
        public bool IsMatch(IImplementationObject implementationObject)
        {
            return (implementationObject is ICFCImplementationObject &&
                !(implementationObject is ICFCSupportsPages));
        }
        /// <summary>
        /// Replaces the implementation.
        /// </summary>
        /// <param name="implementationObject">The implementation object.</param>
        /// <param name="oldParameters">The old parameters.</param>
        /// <param name="newParameters">The new parameters.</param>
        public IImplementationObject ReplaceImplementation(IImplementationObject implementationObject, List<string> oldParameters, List<string> newParameters)
        {
            // As in the page template, the replacement works on a clone, so the template passed in
            // is left unchanged.
            ICFCImplementationObject2 newImplementationObject =
                (ICFCImplementationObject2)((ICloneable)implementationObject).Clone();
                
            foreach (object item in newImplementationObject.Items)
            {
                if (!(item is ICFCConnection))
                {
                    ICFCElement element = (ICFCElement) item;
                    foreach (ICFCText text in element.Texts)
                    {
                        // Replacements run sequentially per text. Each new value takes its old
                        // value from the first matching index in newParameters.
                        foreach (string visibleText in newParameters)
                        {
                            string newText =
                                text.Text.Replace(oldParameters[newParameters.IndexOf(visibleText)], visibleText);
                            text.Text = newText;
                        }
                    }
                }
            }
            return newImplementationObject;
        }
    }
}
