using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The features the generated setting "General.FeatureFlag" switches on, one bit each. Written from its callers.</summary>
    [Flags]
    public enum VisuFeatureFlag : long
    {
        SemiTransparentDrawing = 1,
        TextboxAutoFontSize = 2
    }
}
