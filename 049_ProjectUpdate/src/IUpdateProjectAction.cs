using _3S.ElreVia.Core.Device;

namespace ProjectUpdate
{
  /// <summary>
  /// A step of the project update that a plug-in registers by TypeGuid; it runs only for the
  /// controllers it matches.
  /// </summary>
  public interface IUpdateProjectAction
  {
    bool Match(IDeviceIdentification targetIdentification);

    UpdateControl Execute(IUpdateContext updateContext);
  }
}
