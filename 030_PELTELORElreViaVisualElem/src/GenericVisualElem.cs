using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// An element of a visualisation as the element creators fill it: its members by their paths
    /// ("m_StaticPosition.iX"), each made when it is first written.
    /// </summary>
    public class GenericVisualElem : IVisualElemMemberProvider
    {
        private readonly Dictionary<string, Member> _members = new Dictionary<string, Member>();

        /// <summary>The member of the path; where it is missing, a new one holding the default value when bCreate is set, else null.</summary>
        public IVisualElemMember GetVisualElemMember(string stMemberId, bool bCreate, object defaultValue)
        {
            Member member;
            if (!_members.TryGetValue(stMemberId, out member) && bCreate)
            {
                member = new Member(_members.Count, defaultValue);
                _members.Add(stMemberId, member);
            }
            return member;
        }

        /// <summary>The member whose id is the CRC id number; where it is missing, a new one of that id (at the path, else
        /// under the number) holding the default value when bCreate is set, else null.</summary>
        public IVisualElemMember GetVisualElemMember(long lCRCIdNumber, string stMemberId, bool bCreate, object defaultValue)
        {
            foreach (Member existing in _members.Values)
            {
                if (existing.Id == lCRCIdNumber)
                    return existing;
            }
            if (!bCreate)
                return null;
            Member member = new Member(lCRCIdNumber, defaultValue);
            _members.Add(stMemberId ?? lCRCIdNumber.ToString(), member);
            return member;
        }

        /// <summary>The paths of the members, in the order they were made (an element's member list, a copy's creator).</summary>
        public IEnumerable<string> MemberPaths
        {
            get { return _members.Keys; }
        }

        private sealed class Member : IVisualElemMember
        {
            public Member(long lId, object value)
            {
                Id = lId;
                Value = value;
            }

            public object Value { get; set; }

            public long Id { get; }
        }
    }
}
