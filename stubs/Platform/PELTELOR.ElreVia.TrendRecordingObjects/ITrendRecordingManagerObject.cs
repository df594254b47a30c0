// Stand-in for the host platform: the trend recording manager of an application and its recordings.
namespace PELTELOR.ElreVia.TrendRecordingObjects
{
    public interface ITrendRecordingManagerObject : PELTELOR.ElreVia.Core.Objects.IObject
    {
    }

    public interface ITrendRecordingManagerObject3 : ITrendRecordingManagerObject
    {
        System.Collections.Generic.IEnumerable<ITrendRecordingObject2> TrendRecord { get; }
    }
}
