#region Using directives

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.Modules;

#endregion Using directives

namespace Evsatro.DiagramEditor.Plugin.ModulePages.CPU
{
    /// <summary>
    /// Fábrica de editor do dispositivo que representa o NX30XX.
    /// </summary>
    [TypeGuid("{c3f8f7c4-33d4-420f-b22c-e15c20593047}")]
    public class CpuDeviceEditorFactory : IDeviceEditorFactory
    {
        #region IDeviceEditorFactory Members

        /// <summary>
        /// Cria o objeto do editor do dispositivo.
        /// </summary>
        /// <param name="deviceObject">Objeto do dispositivo.</param>
        /// <returns>Objeto do editor do dispositivo.</returns>
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            // Device matching is done in GetMatch. The editor is the same for every model and
            // ignores paramFilter.
            return new CpuDeviceEditor();
        }

        /// <summary>
        /// Retorna o resultado da comparação do identificador do dispositivo.
        /// <para>Os níveis de match:</para>
        /// <para>1000 - Nível utilizado em caso de dispositivo exclusivo para a criação de uma nova página a partir de um padrão.</para>
        /// <para>-1 - Dispositivo não atendido por este editor.</para>
        /// </summary>
        /// <param name="deviceObject">Objeto a comparar.</param>
        /// <returns>Retorna o resultado da comparação.</returns>
        public int GetMatch(IDeviceObject deviceObject)
        {
            // Returns 1000 for every listed CPU and -1 for any other device, so the framework uses
            // this editor only for these models.
            return (deviceObject.DeviceIdentification.Id == NX3003.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == NX3004.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == NX3005.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == NX3010.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == NX3020.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == NX3030.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == NX5110.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == NX5110NJ.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == XP300.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == XP315.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == XP325.DeviceIdentificationId ||
                     deviceObject.DeviceIdentification.Id == XP340.DeviceIdentificationId)
                    ? 1000
                    : -1;
        }

        #endregion IDeviceEditorFactory Members
    }
}
