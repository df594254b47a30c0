namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// Helpers of the visual editor.
	/// </summary>
	internal static class Utilities
	{
		/// <summary>
		/// Milliseconds since the system started, as an unsigned count that wraps around after about
		/// 49 days (differences of two readings stay right across the wrap).
		/// </summary>
		public static uint TickCount
		{
			get { return unchecked((uint)System.Environment.TickCount); }
		}

		/// <summary>The visualization manager directly below the application, or Guid.Empty.</summary>
		public static System.Guid FindVisualManager(int nProjectHandle, System.Guid gdApplication)
		{
			PELTELOR.ElreVia.Core.Objects.IMetaObjectStub mosApp = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApplication);
			foreach (System.Guid gdChild in mosApp.SubObjectGuids)
			{
				if (typeof(PELTELOR.ElreVia.VisualObject.IVisualManagerObject).IsAssignableFrom(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdChild).ObjectType))
					return gdChild;
			}
			return System.Guid.Empty;
		}

		/// <summary>Every visualization manager of the project.</summary>
		public static System.Collections.Generic.ICollection<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub> FindAllVisualizationManagers(int nProjectHandle)
		{
			System.Collections.Generic.List<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub> managers = new System.Collections.Generic.List<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub>();
			foreach (PELTELOR.ElreVia.Core.Objects.IMetaObject mo in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
			{
				PELTELOR.ElreVia.Core.Objects.IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, mo.ObjectGuid);
				if (typeof(PELTELOR.ElreVia.VisualObject.IVisualManagerObject).IsAssignableFrom(mos.ObjectType))
					managers.Add(mos);
			}
			return managers;
		}

		/// <summary>The device the object stands below (the nearest one up the tree), or null.</summary>
		public static PELTELOR.ElreVia.DeviceObject.IDeviceObject GetParentDevice(PELTELOR.ElreVia.Core.Objects.IMetaObjectStub mos)
		{
			System.Guid gdParent = mos.ParentObjectGuid;
			while (gdParent != System.Guid.Empty)
			{
				PELTELOR.ElreVia.Core.Objects.IMetaObject moParent = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, gdParent);
				PELTELOR.ElreVia.DeviceObject.IDeviceObject device = moParent.Object as PELTELOR.ElreVia.DeviceObject.IDeviceObject;
				if (device != null)
					return device;
				gdParent = APEnvironment.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, gdParent).ParentObjectGuid;
			}
			return null;
		}

		/// <summary>The style the object's visualization is shown in, or null; derived through one style helper kept for all calls.</summary>
		public static PELTELOR.ElreVia.VisualStyles.IVisualizationStyle DeriveStyleCached(int nProjectHandle, System.Guid objectGuid)
		{
			if (s_styleUtilities == null)
				s_styleUtilities = APEnvironment.CreateStyleUtilities();
			string stError;
			return s_styleUtilities.DeriveStyle(nProjectHandle, objectGuid, out stError);
		}

		private static PELTELOR.ElreVia.VisualStyles.IStyleUtilities2 s_styleUtilities;

		/// <summary>Whether the element type is installed in the element repository.</summary>
		public static bool IsElementInstalled(string stTypeName)
		{
			return APEnvironment.VisualElementRepository.FindInstalledElement(stTypeName) != null;
		}

		/// <summary>
		/// Whether the element holds nested elements (a group); gives the element as IVisualElem5 and its
		/// nested elements (032's check). Written from its callers, which walk the nested elements recursively.
		/// </summary>
		public static bool IsNestedElement(PELTELOR.ElreVia.VisualElem.IVisualElem elem, out PELTELOR.ElreVia.VisualElem.IVisualElem5 nestingElem, out PELTELOR.ElreVia.VisualElem.IVisualElem[] nestedElems)
		{
			return PELTELOR.ElreVia.VisualObject.Utilities.IsNestedElement(elem, out nestingElem, out nestedElems);
		}

		/// <summary>The application the object stands in (032's helper), or Guid.Empty.</summary>
		public static System.Guid GetApplicationGuid(int nProjectHandle, System.Guid objectGuid)
		{
			return PELTELOR.ElreVia.VisualObject.Utilities.GetApplicationGuid(nProjectHandle, objectGuid);
		}

		/// <summary>The application the object stands in (032's helper), or Guid.Empty.</summary>
		public static System.Guid GetApplicationGuid(PELTELOR.ElreVia.Core.Objects.IMetaObjectStub mos)
		{
			return PELTELOR.ElreVia.VisualObject.Utilities.GetApplicationGuid(mos);
		}

		/// <summary>The project's only application (032's helper), or Guid.Empty where there is none or more than one.</summary>
		public static System.Guid GetSingleApplicationGuid(int nProjectHandle)
		{
			return PELTELOR.ElreVia.VisualObject.Utilities.GetSingleApplicationGuid(nProjectHandle);
		}

		/// <summary>The version of the visual elements the project uses (032's helper).</summary>
		public static System.Version GetCurrentVisuElemsVersion()
		{
			return PELTELOR.ElreVia.VisualObject.Utilities.GetCurrentVisuElemsVersion();
		}

		/// <summary>The first visualization manager of an application at any depth below the device, or Guid.Empty.</summary>
		public static System.Guid FindVisualManagerUnderDevice(int nProjectHandle, System.Guid gdDevice)
		{
			System.Collections.Generic.List<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub> lstApplications = new System.Collections.Generic.List<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub>();
			System.Collections.Generic.List<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub> lstVisuManagers = new System.Collections.Generic.List<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub>();
			System.Collections.Generic.List<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub> lstVisualizations = new System.Collections.Generic.List<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub>();
			PELTELOR.ElreVia.VisualObject.Utilities.GetAllDeviceApplicationsVisuManagersAndVisualizations(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdDevice), ref lstApplications, ref lstVisuManagers, ref lstVisualizations);
			return lstVisuManagers.Count > 0 ? lstVisuManagers[0].ObjectGuid : System.Guid.Empty;
		}

		/// <summary>Whether the element holds other elements: a group, or (unless bGroupOnly) a group box.</summary>
		public static bool IsGroupElement(PELTELOR.ElreVia.VisualElem.IVisualElem elem)
		{
			return IsGroupElement(elem, false);
		}

		/// <summary>Whether the element holds other elements: a group, or (unless bGroupOnly) a group box.</summary>
		public static bool IsGroupElement(PELTELOR.ElreVia.VisualElem.IVisualElem elem, bool bGroupOnly)
		{
			if (elem == null)
				return false;
			return elem.ElementName == "Group" || (!bGroupOnly && elem.ElementName == "GroupBox");
		}

		/// <summary>The visualizations a frame shows, as references by their names.</summary>
		public static PELTELOR.ElreVia.VisualElem.IVisualFrameReference[] GetFrameReferenceObjects(PELTELOR.ElreVia.VisualElem.IVisualFrameInfo fi)
		{
			string[] visualizations = fi.ContainedVisualizations ?? new string[0];
			PELTELOR.ElreVia.VisualElem.IVisualFrameReference[] refs = new PELTELOR.ElreVia.VisualElem.IVisualFrameReference[visualizations.Length];
			for (int i = 0; i < visualizations.Length; i++)
				refs[i] = new LocalVisualFrameRef(visualizations[i]);
			return refs;
		}

		/// <summary>A frame's reference to a visualization by its path (as the frame stores it).</summary>
		public class LocalVisualFrameRef : PELTELOR.ElreVia.VisualElem.IVisualFrameReference
		{
			public LocalVisualFrameRef(string stReferencedVisualization)
			{
				ReferencedVisualization = stReferencedVisualization;
			}

			public string ReferencedVisualization { get; private set; }
		}

		/// <summary>
		/// The object of the project's system text list (the texts of the calendar and date/time picker elements). Its
		/// guid is fixed, so that a project holds it once.
		/// </summary>
		public static readonly System.Guid SystemTextListObject = new System.Guid("{8cdaa658-7305-4a8e-8e88-484ba67d5a53}");

		/// <summary>The standard command that adds the system text list to the project.</summary>
		public static readonly System.Guid CreateSystemTextListCommand = new System.Guid("{082c262d-3452-4ace-a599-cc7183cd5be9}");

		/// <summary>The element's type as the toolbox names it (in the user's language); the element's kind where its type is not installed.</summary>
		public static string FindTranslatedElementType(PELTELOR.ElreVia.VisualElem.IVisualElem elem)
		{
			PELTELOR.ElreVia.VisualElemRepository.IVisualElementIdentification ident = APEnvironment.VisualElementRepository.FindInstalledElement(elem.TypeName);
			return ident != null ? ident.LocalizedName : elem.ElementName;
		}

		/// <summary>
		/// The configured hotkeys that act on the element with the id; with bOnlyMouseEvents those that
		/// send a mouse event to it (the hotkeys the element's own key settings make), else all of them.
		/// </summary>
		public static System.Collections.Generic.List<PELTELOR.ElreVia.VisualObject.IHotkeyInput> GetHotkeysForElement(PELTELOR.ElreVia.VisualObject.IHotkeysConfiguration config, int iElementId, bool bOnlyMouseEvents)
		{
			System.Collections.Generic.List<PELTELOR.ElreVia.VisualObject.IHotkeyInput> hotkeys = config.GetHotkeysForElement(iElementId);
			if (bOnlyMouseEvents)
				hotkeys.RemoveAll(hotkey => !(hotkey.InputAction is PELTELOR.ElreVia.VisualObject.IExecuteMouseAction));
			return hotkeys;
		}
	}
}
