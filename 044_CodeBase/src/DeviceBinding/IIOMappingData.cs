namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// A binding that stands for one I/O mapping entry of a device (see the modules' mapping
    /// bindings). The device adapter fills it from the channel's data element.
    /// </summary>
    public interface IIOMappingData
    {
        /// <summary>Where the channel sits: its parameter's id after the binding's first id, then ".bit" for a bit of it.</summary>
        string IndexOffset { get; set; }

        /// <summary>The channel's visible name.</summary>
        string Channel { get; set; }

        /// <summary>The channel's type.</summary>
        string Type { get; set; }

        /// <summary>The channel's IEC address.</summary>
        string Address { get; set; }

        /// <summary>The variable mapped to the channel.</summary>
        string Variable { get; set; }

        /// <summary>Whether the mapping creates the variable (else it names an existing one).</summary>
        bool IsCreateVariable { get; set; }
    }
}
