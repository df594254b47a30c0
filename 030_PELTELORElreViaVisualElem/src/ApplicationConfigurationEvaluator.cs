/*
 * Resolves which application of a visualisation's project an element's data belongs to. The
 * element-only overload reads the element's application name and trims it. The two-argument
 * overload compares that name with the full name of each application object in the project, and
 * otherwise falls back to the application that owns the visualisation object.
 */
using System;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ObjectManagerUtilities;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Finds the application whose data an element shows: the one the element names in its
    /// application member ("m_sApplication", a full application name), else the application the
    /// visualisation stands in.
    /// </summary>
    [TypeGuid("{A5C89243-982C-48A0-A732-871B6E664B87}")]
    public class ApplicationConfigurationEvaluator : IApplicationConfigurationEvaluator
    {
        public IMetaObjectStub GetDataContainingApplication(IMetaObject moVisu, IVisualElem elem)
        {
            IObjectManagerUtilities3 utilities = APEnvironment.ObjectManagerUtilities;
            // The name comes back empty when the member is missing, is not a string or holds only
            // blanks, and an empty name skips the search.
            string stNamed = GetDataContainingApplication(elem);
            if (stNamed.Length > 0)
            {
                foreach (IObject application in utilities.GetAllObjects(moVisu.ProjectHandle, typeof(IApplicationObject)))
                {
                    IMetaObjectStub mosApplication = utilities.FindOwningObject(moVisu.ProjectHandle, application.MetaObject.ObjectGuid, typeof(IApplicationObject));
                    // The comparison is ordinal and case-sensitive, and the first match in
                    // enumeration order is returned.
                    if (utilities.GetFullApplicationName(mosApplication) == stNamed)
                        return mosApplication;
                }
            }
            // Reached when no name is set or when no application's full name equals it.
            return utilities.FindOwningObject(moVisu.ProjectHandle, moVisu.ObjectGuid, typeof(IApplicationObject));
        }

        public string GetDataContainingApplication(IVisualElem elem)
        {
            IVisualElemMember member = elem.GetVisualElemMember("m_sApplication");
            string stName = member != null ? member.Value as string : null;
            // Trimming lets " App1 " match "App1", while a value of only whitespace yields an
            // empty name.
            return stName != null ? stName.Trim() : string.Empty;
        }
    }
}
