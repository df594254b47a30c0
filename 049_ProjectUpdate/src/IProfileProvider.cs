using _3S.ElreVia.Core.Objects;

namespace ProjectUpdate
{
  /// <summary>
  /// The profile the project that holds an object was made with.
  /// </summary>
  public interface IProfileProvider
  {
    string GetProfileNameFrom(IMetaObjectStub referenceStub);
  }
}
