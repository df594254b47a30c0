using System;
using Evsatro.Devices;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor.Plugin.DiagnosticsExplorer
{
	/// <summary>
	/// This class contains static methods for the handling of diagnostics explorer objects.
	/// </summary>
	internal static class DiagnosticsExplorerCommon
	{
		#region Constants and Fields

		/// <summary>
		/// The default name.
		/// </summary>
		public static readonly string DefaultName = "Diagnostic Explorer";

		/// <summary>
		/// The namespace to identify similar objects.
		/// </summary>
		public static readonly Guid Namespace = Guid.Empty;

		/// <summary>
		/// The object type.
		/// </summary>
		public static readonly Type ObjectType = typeof(DiagnosticsExplorerObject);

		#endregion

		#region Methods

		/// <summary>
		/// Determines if this object accepts the given object as its parent object.
		/// <p>The object may only be inserted once below an application, in a project that holds a Nexto PLC.</p>
		/// </summary>
		public static bool AcceptsParentObject(IObject parentObject)
		{
			if (parentObject == null)
			{
				return false;
			}
            // Placement is refused in projects that have no Nexto PLC device.
            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(parentObject.MetaObject.ProjectHandle))
			{
				return false;
			}
			// Counts every diagnostics explorer object in the project, so a second one is refused
			// under any application.
			int countObjects = Evsatro.Utilities.ObjectMgrHelper.CountObjectsByStub<DiagnosticsExplorerObject>(parentObject.MetaObject.ProjectHandle, null);
			// Both conditions must hold: the parent must be an application object, and no
			// diagnostics explorer may exist yet.
			return typeof(IApplicationObject).IsAssignableFrom(parentObject.GetType()) && countObjects == 0;
		}

		/// <summary>
		/// Determines if this object accepts the given object as one of its child objects.
		/// <p>Diagnostics explorer objects can not have child objects.</p>
		/// </summary>
		public static bool AcceptsChildObject()
		{
			return false;
		}

		/// <summary>
		/// Determines if the given object type is accepted.
		/// <p>Only diagnostics explorer objects without embedded objects are accepted.</p>
		/// </summary>
		public static bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
		{
			// embeddedObjectTypes must not be null; only an empty array is accepted.
			return ObjectType.IsAssignableFrom(objectType) && embeddedObjectTypes.Length == 0;
		}

		#endregion
	}
}
