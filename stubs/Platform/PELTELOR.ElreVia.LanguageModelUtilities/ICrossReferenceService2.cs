// Stand-in for the host platform: the cross reference service's makers of the positions, access infos and nodes a
// caller's own references (the visualisations' ones) are made of.
using System;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    public interface ICrossReferenceService2
    {
        ISourcePosition CreateSourcePosition(int nProjectHandle, Guid objectGuid, long lPosition, short sOffset, short sLength);

        IAccessInfo2 CreateAccessInfo(ISourcePosition position, AccessFlag access, Guid parentObjectGuid, Guid objectGuid);

        ICrossReferenceNode CreateNode(string stName, IAccessInfo2 accessInfo, IVariable variable, ISignature signature, CrossRefSearchType searchType, CrossRefOccurence occurence, CrossReferenceMatchType matchType);
    }

    /// <summary>An access info that knows the object it stands in and that object's parent.</summary>
    public interface IAccessInfo2 : IAccessInfo
    {
        Guid ParentObjectGuid { get; }
        Guid ObjectGuid { get; }
    }

    /// <summary>What kind of place a reference is.</summary>
    public enum CrossRefOccurence
    {
        Declaration
    }
}
