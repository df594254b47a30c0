using System;
using _3S.ElreVia.Core.Objects;

namespace CodeObject
{
    /// <summary>
    /// Argument checks on object stubs.
    /// </summary>
    public static class StubContracts
    {
        /// <summary>Throws when the stub is null or its object is not of the given type.</summary>
        public static void RequireStubNotNullAndOfType<TObject>(IMetaObjectStub stub, string paramName)
        {
            if (stub == null)
            {
                throw new ArgumentNullException(paramName);
            }

            if (!stub.Is<TObject>())
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The object is not a {0}.", typeof(TObject).Name), paramName);
            }
        }
    }
}
