/*
 * Reports whether the application that contains a given object is logged in online. Returns false
 * when no application is found for the object.
 */
using CdsObjectsHelper;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Online;

[TypeGuid("{D1E3F5A2-4B8C-4B9A-8F6C-7A1B2C3D4E5F}")]
public class CheckIfLoggedIn : ICheckIfLoggedIn
{
    public bool Execute(IMetaObjectStub referenceStub)
    {
        var application = CodeObject.Finder.GetApplicationFrom(referenceStub);

        if (application is null)
            return false;

        return AP.Deps.OnlineMgr.GetApplication(application.ObjectGuid).IsLoggedIn;
    }
}
