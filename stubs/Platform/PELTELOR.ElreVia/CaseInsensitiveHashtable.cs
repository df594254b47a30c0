// Stand-in for the host platform: a hashtable whose string keys match whatever their case.
using System;
using System.Collections;

namespace PELTELOR.ElreVia
{
    public class CaseInsensitiveHashtable : Hashtable
    {
        public CaseInsensitiveHashtable()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
