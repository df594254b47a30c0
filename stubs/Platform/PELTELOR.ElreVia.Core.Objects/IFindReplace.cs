// Stand-in for the host platform: find and replace in an object's texts. An object gives its texts as blocks, each
// with the positions of its pieces; a replacement names the position it is made at.
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IFindReplace
    {
        SearchableTextBlock[] GetSearchableTextBlocks();

        /// <summary>Replaces the text of that length at the position by the replacement.</summary>
        void Replace(long nPosition, int nLength, string stReplacement);
    }

    /// <summary>A text to search in, with the position id and offset each of its pieces starts at.</summary>
    public class SearchableTextBlock
    {
        public string Text { get; set; }

        public long[] PositionIds { get; set; }

        public int[] PositionOffsets { get; set; }
    }
}
