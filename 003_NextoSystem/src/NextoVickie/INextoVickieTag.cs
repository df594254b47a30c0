using NextoSet;

namespace NextoVickie {
  /// <summary>
  /// Tags a device family whose set is defined by the bus master it sits under (NX, XP, data
  /// logger, ...); these are the Nexto system's sets.
  /// </summary>
  public interface INextoVickieTag : NextoSystem.INextoSystemTag {
  }
}
