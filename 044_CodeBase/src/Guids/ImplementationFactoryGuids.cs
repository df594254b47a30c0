/*
 * Fixed Guid identifiers, one per implementation factory kind, so every caller compares against
 * the same values. They are static readonly fields because a Guid cannot be declared const.
 */
using System;

namespace CodeBase.Guids
{
    public static class ImplementationFactoryGuids
    {
        public static readonly Guid ILGuid = new Guid("{7CED0289-1A1E-4049-AFC8-6B798C73F499}");
        public static readonly Guid SFCGuid = new Guid("{ba020298-5c00-4558-8da5-551cff5b4aa9}");
        public static readonly Guid STGuid = new Guid("{cc393387-a21c-4f68-a3e3-84c36951965d}");
        public static readonly Guid CFCGuid = new Guid("{a4e3bc72-255d-4cf1-93a5-3d12da67b2e1}");
        public static readonly Guid PagedCFCGuid = new Guid("{13c55f2e-a820-4b3a-8a86-f42bd395d87f}");
        public static readonly Guid FBDGuid = new Guid("{c2e2244b-c806-41b4-8ad3-7a0e25ce1393}");
        public static readonly Guid LDGuid = new Guid("{29148beb-8dd2-4bb8-8b77-ab9fe196c1ba}");
    }
}
