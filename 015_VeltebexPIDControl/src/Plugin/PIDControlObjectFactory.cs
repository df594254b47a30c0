/*
 * Creates PID control objects and keeps one shared retain global variable list, PidRetainGVL, in
 * step with them. Create gives each new object a PidIndex one above the highest existing index;
 * with the first object it also adds the list and registers protection rules on the prevention
 * helper. ObjectCreated, which follows Create, passes the new object to the wrapped POU factory
 * and then rebuilds the list text from a resource template. The counter, base name, wrapped
 * factory and prevention helper are static, so all instances share them. Removing a PID object
 * closes its open editors, and when no PID objects remain the list is removed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Objects;
using static _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.VarDeclObject;
using _3S.ElreVia.TextDocument;

namespace Veltebex.PIDControl {
	[TypeGuidAttribute("65080a04-205e-4174-ac7b-aa218b8762ce")]
	public class PIDControlObjectFactory : _3S.ElreVia.Core.Objects.IObjectFactory {
		/// <summary>
		/// Component type used in Create to instantiate the retain list.
		/// </summary>
		static readonly Guid GVLObjectGuid = new Guid("{ffbfa93a-b94d-45fc-a329-229860183b1d}");
		/// <summary>
		/// Create adds the list under exactly this name, but the lookups in this class accept any
		/// GVL whose name contains it; IsPidRetainGVL requires exact equality.
		/// </summary>
		static string _pidRetainGvlName = "PidRetainGVL";

		#region Construction
		/// <summary>
		/// Created on the first construction only and reused by every later instance; ObjectCreated
		/// forwards to it.
		/// </summary>
		static IObjectFactory2 _pouObjectFactory;
		PIDControlWizardPageControl _wizardPageControl;
		int _numPIDControl;
		int _pidIndex;
		/// <summary>
		/// Index of the most recently created object. HasPidAdded resets it to the highest existing
		/// PidIndex (0 if no list exists), Create increments it, and GetDeclarationArray sizes the
		/// arrays from it.
		/// </summary>
		static int _pidCounter = 0;
		/// <summary>
		/// Public and static; each constructor overwrites it with the current prevention helper.
		/// </summary>
		public static Classes.Helper.PreventModificationObject _preventModificationObject;
		
		public PIDControlObjectFactory() {
			// Copied into a static field so the static GetDeclarationArray can put the name into
			// the template.
			_objectBaseName = ObjectBaseName;

			_preventModificationObject = (Classes.Helper.PreventModificationObject)AP.Deps.PreventObjectModification;

			// Get the pou object factory that we are wrapping
			if(_pouObjectFactory == null)
				_pouObjectFactory = ComponentManager.Singleton.CreateInstance<IObjectFactory2>(new Guid("{39C4ED2B-903C-464c-9041-7DF4ECEE9609}"));
			_wizardPageControl = new PIDControlWizardPageControl();
			// Each instance adds its own handler to the event.
			ObjectMgr.ObjectRemoved += OnObjectRemoved;
		}
		#endregion
		#region IObjectFactory Members
		/// <summary>
		/// Spaces are dropped, so a name "A B" gives "AB".
		/// </summary>
		public string ObjectBaseName => Name.Replace(" ", "");

		/// <summary>
		/// The format argument is empty, so the resource's placeholder is filled with nothing.
		/// </summary>
		public string Name => string.Format(Properties.Resources.PIDControlObjectFactory_Name, "");

		public string Description => Properties.Resources.PIDControlObjectFactory_Description;

		/// <summary>
		/// A new array is built on every read.
		/// </summary>
		public Type[] EmbeddedObjectTypes {
			get {
				return new Type[] {
					typeof(IVarDeclObject),
					typeof(IImplementationObject)
				};
			}
		}
		
		public System.Drawing.Icon LargeIcon => SmallIcon;

		public System.Drawing.Icon SmallIcon => Properties.Resources.PidControl;

		public Guid Namespace => PIDControlObject.PIDControlObjectNamespaceGuid;

		public System.Windows.Forms.Control ObjectNameControl => _wizardPageControl.ObjectNameControl;

		public Type ObjectType => typeof(PIDControlObject);

		public System.Windows.Forms.Control WizardPage => _wizardPageControl.WizardPage;

		public int NumPIDControl => _numPIDControl;

		/// <summary>
		/// Rewrites the text of every matching list with a fresh GetDeclarationArray result, so the
		/// arrays follow the current _pidCounter and each PID's raw limits.
		/// </summary>
		public static void UpdatePidRetainGVL() {
			foreach(IGVLObject item in ObjectMgrHelper.FindAllObjects<IGVLObject>(SystemInstances.Engine.Projects.PrimaryProject.Handle, null)) {
				if(item != null) {
					if(item.MetaObject.Name.Contains(_pidRetainGvlName)) {
						Classes.Helper.PreventModificationObject pmo = _preventModificationObject;
						// With no prevention helper set, no list is rewritten.
						if (pmo != null) {
							// Protection is suspended first so the write below is not blocked,
							// then resumed once SetObject has stored the modified copy.
							pmo.Suspend(item.MetaObject.ObjectGuid);
							IMetaObject modifMO = ObjectMgr.GetObjectToModify(SystemInstances.Engine.Projects.PrimaryProject.Handle, item.MetaObject.ObjectGuid);
							((modifMO.Object as IGVLObject).Interface as ITextVarDeclObject).TextDocument.Text = GetDeclarationArray();
							ObjectMgr.SetObject(modifMO, true, null);
							pmo.Resume(modifMO.ObjectGuid);
						}
					}
				}
			}
		}
		
		public bool AcceptsParentObject(IObject parentObject) {
			return CommonPidControl.AcceptsParentObject(parentObject);
		}

		#region Helper Methods

		/// <summary>
		/// Counts the non-null PID control objects in the primary project.
		/// </summary>
		public static int PIDControlCounter() {
			int numPids = 0;
			foreach (var item in ObjectMgrHelper.FindAllObjects<PIDControlObject>(SystemInstances.Engine.Projects.PrimaryProject.Handle, null)) {
				if (item != null) {
					numPids++;
				}
			}

			return numPids;
		}

		/// <summary>
		/// Besides reporting whether a retain list exists, it sets _pidCounter: to the highest
		/// PidIndex among PID objects when a list exists, and to 0 otherwise. Create relies on this
		/// reset before incrementing.
		/// </summary>
		public static bool HasPidAdded() {
			bool hasPid = false;
			int pidIndex = 0;
			foreach (IGVLObject item in ObjectMgrHelper.FindAllObjects<IGVLObject>(SystemInstances.Engine.Projects.PrimaryProject.Handle, null)) {
				if (item != null) {
					if (item.MetaObject.Name.Contains(_pidRetainGvlName)) {
						hasPid = true;
					}
				}
			}

			if (hasPid) {
				foreach (var item in ObjectMgrHelper.FindAllObjects<PIDControlObject>(SystemInstances.Engine.Projects.PrimaryProject.Handle, null)) {
					if (item != null) {
						if (item.PidIndex > pidIndex) {
							pidIndex = item.PidIndex;
						}
					}
				}
			}

			_pidCounter = pidIndex;
			return hasPid;
		}

		#endregion
		#endregion
		#region Implementation

		/// <summary>
		/// Batch arguments as built by CreateBatchArgumentsFromWizardPage: index 1 is the
		/// implementation factory type GUID, 3 the interface text, 4 the POU level as an invariant
		/// integer; 0 and 2 are not read.
		/// </summary>
		public IObject Create(string[] stBatchArguments) {
			int level;
			IImplementationObjectFactory implFactory = ComponentManager.Singleton.CreateInstance<IImplementationObjectFactory>(new Guid(stBatchArguments[1]));
			
			Classes.Helper.PreventModificationObject pmo = _preventModificationObject; 

			// PidRetainGVL does not exist
			if (!HasPidAdded()) {
				// HasPidAdded just set the counter to 0, so the first PID gets index 1.
				_pidCounter++;

				// The text is built with a counter of 1 before the new object exists, so
				// FindPidByIndex(1) finds nothing and the default limits are used; ObjectCreated
				// rebuilds it afterwards.
				IGVLObject gvl = ComponentManager.Singleton.CreateInstance<IGVLObject>(GVLObjectGuid);
				(gvl.Interface as ITextVarDeclObject).TextDocument.Text = GetDeclarationArray();
				IApplicationObject app = ObjectMgrHelper.FindObject<IApplicationObject>(SystemInstances.Engine.Projects.PrimaryProject.Handle, null);

				// Placed under the application found in the primary project.
				ObjectMgr.AddObject(SystemInstances.Engine.Projects.PrimaryProject.Handle, app.ApplicationGuid, Guid.NewGuid(), gvl, _pidRetainGvlName, -1);
				
				if (!int.TryParse(stBatchArguments[4], NumberStyles.Integer, CultureInfo.InvariantCulture, out level)) {
					throw new BatchWrongArgumentTypeException(new string[0], 4, "int");
				}

				// These rules are registered only on the path that creates the list;
				// IsPidRetainGVL selects which GVLs get full protection.
				pmo.Add(typeof(IGVLObject), Classes.Helper.PreventOptions.All, IsPidRetainGVL);
				pmo.Add(typeof(PIDControlObject), Classes.Helper.PreventOptions.Modify);

				// A null or empty interface text becomes string.Empty, and the parsed integer is
				// cast to POULevel.
				return DoCreate(string.IsNullOrEmpty(stBatchArguments[3]) ? string.Empty : stBatchArguments[3], implFactory, (POULevel)level, _pidCounter);
			}

			// Example: existing PIDs with indexes 1 and 3 leave the counter at 3 after
			// HasPidAdded, so the new object gets 4.
			_pidCounter++;

			if (!int.TryParse(stBatchArguments[4], NumberStyles.Integer, CultureInfo.InvariantCulture, out level)) {
				throw new BatchWrongArgumentTypeException(new string[0], 4, "int");
			}

			return DoCreate(string.IsNullOrEmpty(stBatchArguments[3]) ? string.Empty : stBatchArguments[3], implFactory, (POULevel)level, _pidCounter);
			
		}

		/// <summary>
		/// Predicate passed to the prevention helper: true only for a GVL named exactly
		/// PidRetainGVL.
		/// </summary>
		public static bool IsPidRetainGVL(IMetaObjectStub mos) {
			return typeof(IGVLObject).IsAssignableFrom(mos.ObjectType) && mos.Name.Equals("PidRetainGVL");
		}

		public IObject Create() {
			// The wizard page is turned into the same batch argument layout so interactive and
			// batch creation share one path.
			return Create(CreateBatchArgumentsFromWizardPage(_wizardPageControl));
		}
		
		public void ObjectCreated(int nProjectHandle, Guid guidObject) {
			// The arguments are rebuilt from the wizard page, and the retain list is refreshed
			// afterwards so it includes the new object's raw limits under its PidIndex.
			_pouObjectFactory.ObjectCreated(nProjectHandle, guidObject, CreateBatchArgumentsFromWizardPage(_wizardPageControl));
			UpdatePidRetainGVL();
		}

		/// <summary>
		/// Layout: 0 empty GUID, 1 implementation factory GUID, 2 method factory or empty, 3
		/// interface text, 4 level as an invariant integer.
		/// </summary>
		private static string[] CreateBatchArgumentsFromWizardPage(PIDControlWizardPageControl wizardPage) {
			return new string[] {
				Guid.Empty.ToString(),
				TypeGuidAttribute.FromObject(wizardPage.ImplementationObjectFactory).Guid.ToString(),
				wizardPage.MethodImplementationObjectFactory != null ?
					TypeGuidAttribute.FromObject(wizardPage.MethodImplementationObjectFactory).ToString() : string.Empty,
				wizardPage.InterfaceText,
				((int)wizardPage.Level).ToString(CultureInfo.InvariantCulture)
			};
		}

		/// <summary>
		/// The object is filled only when its interface is a text declaration; otherwise the result
		/// is null.
		/// </summary>
		private static IObject DoCreate(string stItfText, IImplementationObjectFactory implFactory, POULevel level, int pidIndex) {
			PIDControlObject pouObj = new PIDControlObject();
			if (pouObj.Interface is ITextVarDeclObject) {
				(pouObj.Interface as ITextVarDeclObject).TextDocument.Text = stItfText;
				pouObj.Implementation = implFactory.Create();
				pouObj.Level = level;

				pouObj.PidIndex = pidIndex;

				return pouObj;
			}
			return null;
		}

		/// <summary>
		/// Fills &lt;PidName&gt; in the single retain template with ObjectBaseName.
		/// </summary>
		private string GetDeclaration() {
			string declString = Properties.Resources.PidRetainDeclaration;
			PIDControlCounter();

			return declString.Replace("<PidName>", ObjectBaseName);
		}
		
		private static string _objectBaseName;

		/// <summary>
		/// Builds the retain list text for indexes 1 to _pidCounter. Example: counter 2, index 1
		/// with MvRawMax 4000, index 2 missing: &lt;MaxMVArrayValues&gt; becomes "4000, 3000",
		/// &lt;RestartArrayValues&gt; "False, False", and &lt;ArrayEnd&gt; and &lt;ArrayLenght&gt;
		/// both "2".
		/// </summary>
		private static string GetDeclarationArray() {	
			string declString = Properties.Resources.PidRetainDeclarationArray;
			
			int numPids = _pidCounter;
			// At 0 the template comes back with every placeholder left in place.
			if (numPids > 0) {
				declString = declString.Replace("<PidName>", _objectBaseName);
				declString = declString.Replace("<ArrayEnd>", numPids.ToString());
				declString = declString.Replace("<ArrayLenght>", numPids.ToString());

				if (numPids > 0) {
					// Defaults used for an index with no PID object.
					uint maxMV = 3000;
					uint minMV = 0;
					uint maxPV = 3000;
					uint minPV = 0;
					string comma = ", ";

					string maxMVValues = string.Empty;
					string minMVValues = string.Empty;
					string maxPVValues = string.Empty;
					string minPVValues = string.Empty;
					string restartValues = string.Empty;

					for (int i = 1; i <= numPids; i++) {
						PIDControlObject pid = FindPidByIndex(i);
						bool isNull = (pid == null);

						maxMVValues += isNull ? maxMV.ToString() + comma : pid.MvRawMax.ToString(CultureInfo.InvariantCulture) + comma;
						minMVValues += isNull ? minMV.ToString() + comma : pid.MvRawMin.ToString(CultureInfo.InvariantCulture) + comma;

						maxPVValues += isNull ? maxPV.ToString() + comma : pid.PvRawMax.ToString(CultureInfo.InvariantCulture) + comma;
						minPVValues += isNull ? minPV.ToString() + comma : pid.PvRawMin.ToString(CultureInfo.InvariantCulture) + comma;

						// false.ToString() gives "False".
						restartValues += false.ToString() + comma;
					}

					// At least one entry exists here, so removing the trailing ", " never runs
					// past the start.
					declString = declString.Replace("<MaxMVArrayValues>", maxMVValues.Remove(maxMVValues.Length - comma.Length))
						.Replace("<MinMVArrayValues>", minMVValues.Remove(minMVValues.Length - comma.Length))
						.Replace("<MaxPVArrayValues>", maxPVValues.Remove(maxPVValues.Length - comma.Length))
						.Replace("<MinPVArrayValues>", minPVValues.Remove(minPVValues.Length - comma.Length))
						.Replace("<RestartArrayValues>", restartValues.Remove(restartValues.Length - comma.Length));
				}			
			}

			return declString;
		}

		/// <summary>
		/// Returns the first PID object with this PidIndex, or null when none has it.
		/// </summary>
		private static PIDControlObject FindPidByIndex(int index) {
			foreach (PIDControlObject item in ObjectMgrHelper.FindAllObjects<PIDControlObject>(SystemInstances.Engine.Projects.PrimaryProject.Handle, null)) {
				if (item.PidIndex == index)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Reacts only when a PID control object is removed; other object types are ignored.
		/// </summary>
		private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e) {
			if (e.MetaObject.Object is PIDControlObject) {
				foreach (IEditor editor in SystemInstances.Engine.EditorManager.GetEditors()) {
					if (editor is PIDControlEditor pidEditor) {						
						if (e.MetaObject.ObjectGuid == pidEditor.ObjectGuid) {
							SystemInstances.Engine.EditorManager.CloseEditor(pidEditor);
						}
					}
				}

				// Find if there are any more PIDs
				int pidCount = PIDControlCounter();
				// If several GVL names contain the retain name, the last one found is kept.
				IGVLObject gvlpidRetain = null;
				foreach (var item in ObjectMgrHelper.FindAllObjects<IGVLObject>(SystemInstances.Engine.Projects.PrimaryProject.Handle, null)) {
					if (item != null) {
						if (item.MetaObject.Name.Contains(_pidRetainGvlName)) {
							gvlpidRetain = item;
						}
					}
				}

				if (gvlpidRetain != null) {
					// Protection is lifted before the list may be removed below.
					_preventModificationObject.Suspend(gvlpidRetain.MetaObject.ObjectGuid);

					// If no PIDs remain, remove the PidRetainGVL
					if(pidCount == 0) {
						// Removed only when the count found above is 0.
						ObjectMgr.RemoveObject(SystemInstances.Engine.Projects.PrimaryProject.Handle, gvlpidRetain.MetaObject.ObjectGuid);
					}
				}

			}
		}

		#endregion
	}
}
