/*
 * Edits a cloned CFC implementation that is not paged. For every item that is not a connection, it
 * replaces each old parameter string in the item's texts with the new value at the same list
 * position. It then returns the clone.
 */
using System;
using System.Collections.Generic;
using Evsatro.DiagramEditor.Plugin.Interface;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.CFCObject;
using _3S.ElreVia.ImplementationObject;

namespace Evsatro.DiagramEditor.Plugin.CloneTemplatePou.CloneTemplate
{
    /// <summary>
    /// Handles non-paged CFC and, like the paged variant, edits a clone of the given object.
    /// </summary>
    [TypeGuid("{328e5fa0-b687-4b2c-a86b-5c068dcc493f}")]
    public class CFCTemplate : ICreatePousFromTemplateReplaceAll
    {
        public bool IsMatch(IImplementationObject implementationObject)
        {
            return implementationObject is ICFCImplementationObject && !(implementationObject is ICFCSupportsPages);
        }
        public IImplementationObject ReplaceImplementation(IImplementationObject implementationObject, List<string> oldParameters, List<string> newParameters)
        {
            // A clone that does not implement ICFCImplementationObject2 makes this cast throw.
            var cfcImp = (ICFCImplementationObject2)((ICloneable)implementationObject).Clone();
            foreach (var item in cfcImp.Items)
            {
                if (!(item is ICFCConnection))
                {
                    // Every item that is not a connection is cast to ICFCElement. Any other item
                    // type throws here.
                    foreach (ICFCText text in ((ICFCElement)item).Texts)
                    {
                        // The old value is found through IndexOf of the new value, so duplicate
                        // new values all reuse the first pairing. Replacements also apply in
                        // sequence on text that has already been replaced.
                        foreach (var newParameter in newParameters)
                        {
                            var textText = text.Text.Replace(oldParameters[newParameters.IndexOf(newParameter)],
                                newParameter);
                            text.Text = textText;
                        }
                    }
                }
            }

            return cfcImp;

        }
    }
}
