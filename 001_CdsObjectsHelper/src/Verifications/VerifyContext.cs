/*
 * Immutable pair of finder and messager handed to each verifier. Both are required and are checked
 * for null on construction.
 */
using CdsObjectsHelper.Messages;
using CommunityToolkit.Diagnostics;
using CdsObjectsHelper.Objects;

namespace CdsObjectsHelper.Verifications
{
    internal class VerifyContext : IVerifyContext
    {
        public VerifyContext(IFinder finder, IMessager messager)
        {
            Guard.IsNotNull(finder, nameof(finder));
            Guard.IsNotNull(messager, nameof(messager));
            Finder = finder;
            Messager = messager;
        }

        public IFinder Finder { get; }
        public IMessager Messager { get; }
    }
}
