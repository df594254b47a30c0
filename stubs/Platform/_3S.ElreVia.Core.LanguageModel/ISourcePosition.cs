// Stand-in for the host platform: a position in the source of an object.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ISourcePosition
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        long Position { get; }

        short PositionOffset { get; }

        short Length { get; }
    }
}
