// Stand-in for the host platform: the generate-code command. It generates the code of the active application of
// the primary project as the build command does (its compile; the stand-in generates no code beyond it).
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.LanguageModel
{
    [TypeGuid("{2aca1cfd-c5b0-420f-904e-96ee3754d8f4}")]
    public class GenerateCodeCommand : BuildCommand
    {
        public override string Name => "Generate Code";

        public override string Description => "Generates the code of the active application";

        public override string[] BatchCommand => new[] { "generatecode" };
    }
}
