/*
 * Gives the update process a profile name by passing the reference stub's project handle to
 * ProjectProfileHelper.GetProfileName.
 */
using _3S.ElreVia;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using ProjectUpdate;
using Evsatro.Devices.Profiles;

namespace Evsatro.DiagramEditor.ProjectUpdate
{
  [TypeGuid("{C72D13EB-7E99-4D86-8F03-542D783E77E2}")]
  public class ProfileProvider : IProfileProvider
  {
    public string GetProfileNameFrom(IMetaObjectStub referenceStub)
    {
      return ProjectProfileHelper.GetProfileName(referenceStub.ProjectHandle);
    }
  }
}
