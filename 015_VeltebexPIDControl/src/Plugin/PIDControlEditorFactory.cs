/*
 * Supplies the modeless editor for PID control objects: the host reads its name, description and
 * icons, calls Create for a new PIDControlEditor, and asks AcceptsObjectType whether an object may
 * open in it.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.Objects;
using static _3S.ElreVia.Core.SystemInstances;

namespace Veltebex.PIDControl {
	[TypeGuid("97435d38-dea7-4be0-97c3-c4b312f8a7c8")]
	public class PIDControlEditorFactory : IModelessEditorViewFactory {
		#region IModelessEditorViewFactory Members

		public string Name => "PIDControl";

		public string Description => Properties.Resources.PIDControlEditorFactory_Description;
		
		public System.Drawing.Icon LargeIcon => SmallIcon;

		public System.Drawing.Icon SmallIcon => Properties.Resources.PidControl;

		public IEditorView Create() {
			return new PIDControlEditor();
		}

		public bool AcceptsObjectType(System.Type objectType, System.Type[] embeddedObjectTypes) {
			// Only the main object type decides, so a PIDControlObject or any subclass matches;
			// embeddedObjectTypes is ignored.
			return typeof(PIDControlObject).IsAssignableFrom(objectType);
		}
		#endregion
	}
}
