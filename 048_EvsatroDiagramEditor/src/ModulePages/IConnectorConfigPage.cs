/*
 * A connector configuration page fills itself from a connector with Reload and writes its values
 * back with Save.
 */
namespace Evsatro.DiagramEditor.ModulePages
{
  using _3S.ElreVia.DeviceObject;

  public interface IConnectorConfigPage
  {
    void Reload(IConnector connector);
    void Save(IConnector connector);
  }
}
