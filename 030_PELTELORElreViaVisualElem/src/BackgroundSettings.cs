namespace PELTELOR.ElreVia.VisualElem
{
  using PELTELOR.ElreVia.Core.Objects;

  // Written from its callers: the element list holds it as the visualisation's background, which the
  // code generation reads (colour, bitmap) and the editor sets.
  /// <summary>The background of a visualisation: its colour and its bitmap (by image id), each used where set.</summary>
  [StorageVersion("3.3.0.0")]
  public class BackgroundSettings : GenericObject2, IBackgroundSettings
  {
    [DefaultSerialization("UseBackgroundBitmap")]
    [StorageVersion("3.3.0.0")]
    public bool UseBackgroundBitmap { get; set; }

    [DefaultSerialization("BackgroundBitmapId")]
    [StorageVersion("3.3.0.0")]
    public string BackgroundBitmapId { get; set; }

    [DefaultSerialization("UseBackgroundColor")]
    [StorageVersion("3.3.0.0")]
    public bool UseBackgroundColor { get; set; }

    [DefaultSerialization("BackgroundColor")]
    [StorageVersion("3.3.0.0")]
    public int BackgroundColor { get; set; }
  }
}
