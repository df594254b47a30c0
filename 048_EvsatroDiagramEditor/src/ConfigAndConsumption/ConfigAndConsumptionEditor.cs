/*
 * Editor model behind the configuration and consumption view. SetObject records a project handle
 * and object GUID, and every other member works from that pair. One meta object is cached, fetched
 * either for reading or for modifying, and Reload or Save drops it so the next fetch goes back to
 * the object manager. RacksProducts lists the project's products as racks, and ProtocolProducts
 * gathers devices of the protocol categories found under the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Devices.Products;

namespace Evsatro.DiagramEditor.ConfigAndConsumption
{
	[TypeGuid("{F7B7C7A2-F319-427C-B331-FCD5561006BE}")]
	public class ConfigAndConsumptionEditor : IEditor
	{
		private int _projectHandle;
		private Guid _objectGuid;
		private IMetaObject _metaObject;

		public Guid ObjectGuid => this._objectGuid;

		public int ProjectHandle => this._projectHandle;

		public IEnumerable<Rack> RacksProducts
		{
			get
			{
				// The getter is an iterator, so the flag is set and products fetched only once a
				// caller starts enumerating, and it goes back to false only after the loop has run
				// to its end; with an empty GUID nothing is yielded.
				if (this.ObjectGuid != Guid.Empty)
				{
					ProfinetHelper.IsConfigAndConsumptionProcess = true;
					var products = ProductHelper.GetProducts(this.ProjectHandle, ProductOptions.None);
					ProfinetHelper.IsConfigAndConsumptionProcess = true;
					foreach (var product in products)
					{
						yield return (Rack)product;
					}
					ProfinetHelper.IsConfigAndConsumptionProcess = false;
				}
			}
		}

		public IEnumerable<IDeviceObject> ProtocolProducts
		{
			get
			{
				var objStub = this.ProjectHandle.ToStub(this.ObjectGuid);
				if (objStub == null)
					return Enumerable.Empty<IDeviceObject>();

				var objects = objStub.GetPlcDevicesFrom().ToObjects<IDeviceObject>();
				bool hasProfibus = objects.Any(d => ProfibusHelper.IsProfibusMaster(d.DeviceInfo.Categories));
				bool hasProfinet = objects.Any(d => ProfinetHelper.IsProfinetSlave(d.DeviceInfo.Categories));
				// Both kinds found gives categories 32 and 80, only a Profibus master gives 32,
				// only a Profinet slave gives 80, and neither gives an empty array and so no
				// devices.
				var categories = hasProfibus && hasProfinet ? new int[] { 32, 80 } : hasProfibus ? new int[] { 32 } : hasProfinet ? new int[] { 80 } : Array.Empty<int>();
				return categories.SelectMany(c => CoDeSysDeviceHelper.GetDevicesByCategoryFrom(objStub, c));
			}
		}

		public IMetaObject GetObjectToModify()
		{
			// A cached object that is not modifiable is replaced by one fetched for modification;
			// a modifiable one is reused.
			if (this._metaObject == null || !this._metaObject.IsToModify)
			{
				this._metaObject = AP.Deps.ObjectMgr.GetObjectToModify(this._projectHandle, this._objectGuid);
			}
			return this._metaObject;
		}

		public IMetaObject GetObjectToRead()
		{
			// Reuses whatever is cached, so after GetObjectToModify this returns the modifiable
			// object.
			if (this._metaObject == null)
				this._metaObject = AP.Deps.ObjectMgr.GetObjectToRead(this._projectHandle, this._objectGuid);

			return _metaObject;
		}

		public void Reload()
		{
			_metaObject = null;
		}

		public void Save(bool bCommit)
		{
			if (_metaObject != null && _metaObject.IsToModify)
			{
				_metaObject = null;
			}
		}

		/// <summary>
		/// Sets object on which Editor should work
		/// </summary>
		public void SetObject(int nProjectHandle, Guid objectGuid)
		{
			_projectHandle = nProjectHandle;
			_objectGuid = objectGuid;
		}

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			ConfigAndConsumptionEditor configAndConsumptionEditor = obj as ConfigAndConsumptionEditor;
			// Only the project handle and object GUID decide equality, so two editors on the same
			// object are equal whatever they have cached.
			return _projectHandle == configAndConsumptionEditor._projectHandle && _objectGuid.Equals(configAndConsumptionEditor._objectGuid);
		}

		public override int GetHashCode()
		{
			int hashCode = 17;
			// Only the fields Equals compares; the cached meta object is left out, so the hash
			// stays the same after Reload, Save or a fetch.
			hashCode = hashCode * 23 + _objectGuid.GetHashCode();
			hashCode = hashCode * 23 + _projectHandle.GetHashCode();
			return hashCode;
		}
	}
}
