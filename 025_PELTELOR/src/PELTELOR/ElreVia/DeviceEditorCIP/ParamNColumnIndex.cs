namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>The columns of the parameter list (ParamNModel), in the order they are added.</summary>
    public enum ParamNColumnIndex
    {
        Name = 0,
        DataType = 1,
        BitSize = 2,
        Description = 3
    }
}
