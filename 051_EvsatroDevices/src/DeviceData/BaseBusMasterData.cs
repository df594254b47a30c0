using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData
{
	/// <summary>
	/// Common base device data implementation for bus masters.
	/// </summary>
	[Serializable]
	public class BaseBusMasterData : DeviceDataBase
	{
		private static List<WeakReference> _busMasters;

		// I am not sure this is the best solution, if the user uses a copy of xml and rename the project, there would be no way to rename bus masters.
		// Think there should be another option for renaming projects.
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Needs to bind to event handler once for all instances")]
		static BaseBusMasterData()
		{
			// The static constructor subscribes once for all instances. Weak references keep this
			// list from holding bus masters alive.
			_busMasters = new List<WeakReference>();
			AP.Deps.ObjectMgr.ObjectRenaming += new ObjectRenamingEventHandler(ObjectMgr_ObjectRenaming);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseBusMasterData"/> class.
		/// </summary>
		public BaseBusMasterData()
		{
			this.Attributes |= DeviceAttributes.NoDeviceShape;
			_busMasters.Add(new WeakReference(this));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseBusMasterData"/> class.
		/// </summary>
		public BaseBusMasterData(Guid uniqueId, Configuration configuration)
			: base(uniqueId, configuration)
		{
			this.Attributes |= DeviceAttributes.NoDeviceShape;
			_busMasters.Add(new WeakReference(this));
		}

		/// <summary>
		/// Gets or sets the diagnostic information and addressing.
		/// </summary>
		[XmlIgnore]
		public override IecVariableRange DiagInfo
		{
			get
			{
				// Bus masters always report diagnostics at address 0, 0, and assigned values are
				// discarded.
				var diag = DeviceHelper.MakeDiagAddress(0, 0);
				return diag;
			}

			set { }
		}

		private static void ObjectMgr_ObjectRenaming(object sender, ObjectRenamingEventArgs e)
		{
			foreach (var weakReferenceBusMaster in _busMasters)
			{
				if (weakReferenceBusMaster.IsAlive)
				{
					var busMasterData = (weakReferenceBusMaster.Target as BaseBusMasterData);
					if (busMasterData.UniqueId.Equals(e.ObjectGuid))
					{
						// Renaming any object whose GUID matches a live bus master is cancelled
						// with this message. The loop still checks the remaining entries.
						e.Cancel(new Exception(Strings.VickieBusMasterData_DisableRenameMessage));
					}
				}
			}
		}
	}
}
