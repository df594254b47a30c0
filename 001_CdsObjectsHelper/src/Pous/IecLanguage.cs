namespace CdsObjectsHelper.Pous
{
    /// <summary>
    /// The IEC languages a POU is created in. InstructionList is the long name of IL; STOnly marks
    /// a POU that is given as ST text only.
    /// </summary>
    public enum IecLanguage
    {
        ST,
        LD,
        FBD,
        IL,
        InstructionList = IL,
        SFC,
        CFC,
        PagedCFC,
        STOnly,
    }
}
