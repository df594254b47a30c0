// Stand-in for the host platform: the engine's suppression of language model updates that 048's
// diagram editor brackets its device insertions and removals with. The stand-in keeps no language
// model to update; it counts the nesting.
namespace _3S.ElreVia.Core
{
    internal partial class Engine
    {
        private int _suppressUpdateLanguageModel;

        public void BeginSuppressUpdateLanguageModel()
        {
            _suppressUpdateLanguageModel++;
        }

        public void EndSuppressUpdateLanguageModel()
        {
            if (_suppressUpdateLanguageModel > 0)
                _suppressUpdateLanguageModel--;
        }
    }
}
