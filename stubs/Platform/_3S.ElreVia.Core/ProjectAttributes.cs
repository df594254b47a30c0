// Stand-in for the host platform: the attributes a project is created with.
using System;

namespace _3S.ElreVia.Core
{
    public static class ProjectAttributes
    {
        public static readonly Guid Primary = new Guid("{8f1a3b2c-4d5e-4f60-9a7b-1c2d3e4f5a60}");

        public static readonly Guid ProvidesLanguageModel = new Guid("{2b3c4d5e-6f70-4a81-9b2c-3d4e5f607182}");

        /// <summary>The project was opened read-only.</summary>
        public static readonly Guid ReadOnly = new Guid("{5d7e9f10-2a3b-4c5d-8e6f-708192a3b4c5}");
    }
}
