namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>How a visualisation client is operated by default. Written from its callers.</summary>
    public enum eDefaultInputSetting
    {
        /// <summary>Every kind of input.</summary>
        All,
        /// <summary>A keyboard.</summary>
        eDefaultInputSetting_Keyboard
    }
}
