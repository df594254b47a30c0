/*
 * Clones a paged CFC implementation and rewrites the clone's texts by swapping each old parameter
 * string for its new counterpart. IsMatch picks objects that are CFC implementations and also
 * support pages. ReplaceImplementation then walks the clone's items. For pages it rewrites the
 * page name and description. For every other item except connections it rewrites each element
 * text. The edited clone is returned instead of the object passed in.
 */
using System;
using System.Collections.Generic;
using Evsatro.DiagramEditor.Plugin.Interface;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.CFCObject;
using _3S.ElreVia.ImplementationObject;

namespace Evsatro.DiagramEditor.Plugin.CloneTemplatePou.CloneTemplate
{
    [TypeGuid( "{1eb7c4d5-bc56-4723-a487-f3c3ca9db547}" )]
    public class CFCPageTemplate : ICreatePousFromTemplateReplaceAll
    {
        public bool IsMatch( IImplementationObject implementationObject )
        {
            return implementationObject is ICFCImplementationObject && implementationObject is ICFCSupportsPages;
        }
        public IImplementationObject ReplaceImplementation(IImplementationObject implementationObject, List<string> oldParameters, List<string> newParameters)
        {
            // The clone must implement ICFCRoutingImplementationObject, or this cast throws
            // InvalidCastException.
            var clonedImplementationObject = (ICFCRoutingImplementationObject)((ICloneable)implementationObject).Clone();
            foreach (var item in clonedImplementationObject.Items)
            {
                if (item is ICFCPage page)
                {
                    // Each new value is paired with the old value at the index that IndexOf finds
                    // for it. With duplicate new values, every copy uses the first match's old
                    // value. If oldParameters is shorter than newParameters, the lookup throws
                    // ArgumentOutOfRangeException.
                    foreach (var newParameter in newParameters)
                    {
                        // Replacements run one after another on the same string, so they can
                        // chain. For example, old ["A","B"] and new ["B","C"] turn "A" into "B"
                        // and then into "C".
                        var description =
                            page.Description.Text.Replace(oldParameters[newParameters.IndexOf(newParameter)],
                                newParameter);
                        page.Description.Text = description;

                        var name = page.Name.Text.Replace(oldParameters[newParameters.IndexOf(newParameter)],
                            newParameter);
                        page.Name.Text = name;
                    }
                }
                else if (!(item is ICFCConnection))
                {
                    // Any item that is neither a page nor a connection must be an ICFCElement, or
                    // the cast throws.
                    foreach (ICFCText text in ((ICFCElement)item).Texts)
                    {
                        foreach (var newParameter in newParameters)
                        {
                            var textText = text.Text.Replace(oldParameters[newParameters.IndexOf(newParameter)],
                                newParameter);
                            text.Text = textText;
                        }
                    }
                }
            }

            return clonedImplementationObject;
        }
    }
}
