/*
 * Creates SourcePosition values, filling in position -1, offset 0 and length 0 for any argument
 * the caller omits.
 */
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;

namespace CdsObjectsHelper.Messages
{
    [TypeGuid("{A453F2E5-523C-4A0D-9F8C-BF00B59F3578}")]
    internal class SourcePositionFactory : ISourcePositionFactory
    {
        public const long DefaultPosition = -1;
        public const short DefaultPositionOffset = 0;
        public const short DefaultLength = 0;

        /// <summary>
        /// A caller can pass just an object reference and get a position with all three defaults.
        /// </summary>
        public ISourcePosition Create(CodeObject.ObjectRef objectRef, long position = DefaultPosition, short positionOffset = DefaultPositionOffset, short length = DefaultLength)
            => new SourcePosition(objectRef, position, positionOffset, length);
    }
}
