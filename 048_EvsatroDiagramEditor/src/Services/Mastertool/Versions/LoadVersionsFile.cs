/*
 * Reads Versions.txt from the product's common folder once and returns the cached text on later
 * calls. If the file is absent, an empty string is returned and the flag stays false, so the read
 * is tried again on the next call.
 */
using _3S.ElreVia.Core.Components;
using CodeBase;
using System.IO;

namespace Evsatro.DiagramEditor.Services.Mastertool.Versions
{
    [TypeGuid("{935D1544-6E4A-465B-9B4D-028283851185}")]
    public class LoadVersionsFile : ILoadVersionsFile
    {
        private const string FileName = "Versions.txt";

        private readonly string filePath = Path.Combine(ProductDef.CommonFolder, FileName);
        private string content = string.Empty;
        private bool isChached = false;

        public string Execute()
        {
            if (!this.isChached && File.Exists(this.filePath))
            {
                this.content = File.ReadAllText(this.filePath);
                this.isChached = true;
            }

            return this.content;
        }
    }
}
