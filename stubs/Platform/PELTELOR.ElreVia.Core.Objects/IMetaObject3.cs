// Stand-in for the host platform: a meta object that tells when its object was last stored.
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IMetaObject3 : IMetaObject
    {
        /// <summary>The time (ticks) the object was last stored in the object manager.</summary>
        long TimeStamp { get; }
    }
}
