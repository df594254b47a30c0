/*
 * Project object standing for a configuration and consumption entry in the host's object tree. It
 * carries no content of its own: it cannot be renamed, accepts any name, has no embedded objects
 * and gives empty strings for content and position text. Where it may sit and what it may hold is
 * left to the shared common rules, and unique names use the common namespace with a generator made
 * in the constructor.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.ConfigAndConsumption
{
	[TypeGuid("01A5BD71-CCF3-4BF4-9B84-E6316516F106")]
	[StorageVersion("0.0.0.1")]
	public class ConfigAndConsumptionObject : GenericObject2, IObject, IGenericObject, IArchivable, ICloneable, IComparable
	{
		private IMetaObject _metaObject;
		private IUniqueIdGenerator _idGen;

		#region Constructors

		public ConfigAndConsumptionObject()
		{
			_idGen = new VeltebexUniqueIdGenerator();
		}

		#endregion Constructors

		#region IObject members

		/// <summary>
		/// Renaming is refused outright, so CheckName never limits a name.
		/// </summary>
		public bool CanRename => false;

		public bool CheckName(string stName)
		{
			return true;
		}

		public IEmbeddedObject[] EmbeddedObjects => null;

		#endregion IObject members

		#region IGenericObject members

		public IMetaObject MetaObject { get => _metaObject; set => _metaObject = value; }

		/// <summary>
		/// Gets the namespace used when creating unique names or Guids
		/// </summary>
		public Guid Namespace => ConfigAndConsumptionCommon.DefaultNameSpace;

		/// <summary>
		/// Gets the unique id generator used when creating unique strings
		/// </summary>
		public IUniqueIdGenerator UniqueIdGenerator => _idGen;

		#endregion IGenericObject members

		#region Public Methods

		public bool AcceptsChildObject(Type childObjectType)
		{
			return ConfigAndConsumptionCommon.AcceptsChildObject(childObjectType);
		}

		public bool AcceptsParentObject(IObject parentObject)
		{
			return ConfigAndConsumptionCommon.AcceptsParentObject(parentObject);
		}

		/// <summary>
		/// No searchable text: every position maps to an empty string and the position and length
		/// stay as passed.
		/// </summary>
		public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
		{
			return string.Empty;
		}

		public string GetPositionText(long nPosition)
		{
			return string.Empty;
		}

		public void HandleRenamed()
		{
			// nothing to do
		}

		/// <summary>
		/// Returns -1 when there is no parent or the common rules reject it, 0 when the parent fits
		/// and there are no children, and 1 when children are present.
		/// </summary>
		public int CheckRelationships(IObject parentObject, IObject[] childObjects)
		{
			if (parentObject is null || !AcceptsParentObject(parentObject))
				return -1;

			return childObjects.Length == 0 ? 0 : 1;
		}

		#endregion Public Methods
	}
}
