/*
 * Reads a YAML settings source and flattens it into one dictionary keyed by slash-joined paths.
 * LoadSettingsFromFile first looks for a manifest resource in the given assembly and otherwise
 * opens the file on disk. It then loads every YAML document and passes each root to Flatten. All
 * documents write into the same dictionary, so a key in a later document overwrites an equal key
 * from an earlier one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using YamlDotNet.RepresentationModel;

namespace OEMSettings
{
    /// <summary>
    /// Reads YAML settings files, from the resources of the given assembly or else from the disk.
    /// </summary>
    internal class YamlFileLoader : IFileLoader
    {
        /// <summary>
        /// May be null; the ?. on the lookup then skips the resource search and only the disk is
        /// tried.
        /// </summary>
        private readonly Assembly resourceAssembly;

        public YamlFileLoader(Assembly resourceAssembly)
        {
            this.resourceAssembly = resourceAssembly;
        }

        public IReadOnlyDictionary<string, object> LoadSettingsFromFile(string filePath)
        {
            var settings = new Dictionary<string, object>();
            // "./OemSettings/A.yaml" is the resource "OemSettings/A.yaml".
            var resourceName = filePath.Replace('\\', '/');
            // Only one leading "./" is removed; "../" and rooted paths are left unchanged.
            if (resourceName.StartsWith("./"))
                resourceName = resourceName.Substring(2);
            // The disk fallback uses the original filePath, not the normalized name. If neither
            // the resource nor the file exists, the caller gets an empty dictionary rather than an
            // exception.
            var stream = resourceAssembly?.GetManifestResourceStream(resourceName)
                ?? (File.Exists(filePath) ? File.OpenRead(filePath) : null);
            if (stream is null)
                return settings;
            var yaml = new YamlStream();
            // Disposing the reader also closes the underlying stream, whether it came from a
            // resource or from disk.
            using (var reader = new StreamReader(stream))
                yaml.Load(reader);
            foreach (var document in yaml.Documents)
                Flatten(document.RootNode, string.Empty, settings);
            return settings;
        }

        /// <summary>
        /// "A: {B: 1}" gives "A/B" = "1"; "A: [x, y]" gives "A" = { "x", "y" }.
        /// </summary>
        private static void Flatten(YamlNode node, string path, Dictionary<string, object> settings)
        {
            // Mapping keys and sequence items are cast to YamlScalarNode, so a non-scalar key or
            // item throws InvalidCastException. Any other kind of node matches no case and is
            // skipped.
            switch (node)
            {
                case YamlMappingNode mapping:
                    foreach (var entry in mapping.Children)
                        Flatten(entry.Value, path + ((YamlScalarNode)entry.Key).Value + "/", settings);
                    break;
                case YamlSequenceNode sequence:
                    settings[path.TrimEnd('/')] = sequence.Children.Select(item => ((YamlScalarNode)item).Value).ToArray();
                    break;
                case YamlScalarNode scalar:
                    settings[path.TrimEnd('/')] = scalar.Value;
                    break;
            }
        }
    }
}
