/*
 * Checks that the generated Strings property returns a non-empty title that equals a direct
 * ResourceManager lookup.
 */
using Evsatro.Resources;
using Xunit;

namespace Tests.Parts
{
    public class ResourcesTests
    {
        [Fact]
        public void StringsAnswerFromTheEmbeddedResource()
        {
            Assert.False(string.IsNullOrEmpty(Strings.AboutForm_Title));
            Assert.Equal(Strings.ResourceManager.GetString("AboutForm_Title"), Strings.AboutForm_Title);
        }
    }
}
