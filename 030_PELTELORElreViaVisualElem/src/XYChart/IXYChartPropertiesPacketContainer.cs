namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>The XY chart element's member value that holds its configuration.</summary>
	public interface IXYChartPropertiesPacketContainer
	{
		IXYChartPropertiesPacket Packet { get; }
	}
}
