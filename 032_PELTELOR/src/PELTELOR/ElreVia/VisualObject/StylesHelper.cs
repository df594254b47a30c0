using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The image pools of the visualisation styles (written from its callers, the project's event watcher): the
	/// pool "__VisualizationStyle" below a visualisation manager's application holds the images its style names
	/// (one item per image entry: the entry's name as id, its file), and the project's top-level one those of the
	/// style of the project's first manager that names one (for the visualisations of the POU pool). The pools
	/// are made by the helper only; other changes of them are refused.
	/// </summary>
	internal class StylesHelper
	{
		internal const string StyleImagePoolName = "__VisualizationStyle";

		/// <summary>Set while the helper itself changes a style image pool.</summary>
		[ThreadStatic]
		private static bool s_bUpdating;

		private readonly IVisualManagerObject _visuManager;

		public StylesHelper(IVisualManagerObject visuManager)
		{
			if (visuManager == null)
				throw new ArgumentNullException("visuManager");
			_visuManager = visuManager;
		}

		/// <summary>Adds the application's style image pool where the manager's style names images and the application has none.</summary>
		public void CreateImagePoolIfNecessary()
		{
			IMetaObject moManager = _visuManager.MetaObject;
			if (moManager != null && FindPool(moManager.ProjectHandle, moManager.ParentObjectGuid) == null)
				UpdatePool(moManager.ProjectHandle, moManager.ParentObjectGuid, StyleOf(_visuManager));
		}

		/// <summary>The application's style image pool holds exactly the images of the manager's style (none: no pool).</summary>
		public void AssureImagePoolUpToDate()
		{
			IMetaObject moManager = _visuManager.MetaObject;
			if (moManager != null)
				UpdatePool(moManager.ProjectHandle, moManager.ParentObjectGuid, StyleOf(_visuManager));
		}

		/// <summary>Adds the project's top-level style image pool where the style of its first manager names images and the project has none.</summary>
		public static void CreatePoolImagePoolIfNecessary(int nProjectHandle)
		{
			if (FindPool(nProjectHandle, Guid.Empty) == null)
				UpdatePool(nProjectHandle, Guid.Empty, PoolStyle(nProjectHandle));
		}

		/// <summary>The project's top-level style image pool holds exactly the images of the style of its first manager that names one.</summary>
		public static void AssurePoolImagePoolUpToDate(int nProjectHandle)
		{
			UpdatePool(nProjectHandle, Guid.Empty, PoolStyle(nProjectHandle));
		}

		/// <summary>Whether a change of a style image pool is refused: always but while the helper makes it.</summary>
		public static bool PreventImagePoolModifications()
		{
			return !s_bUpdating;
		}

		internal static IVisualizationStyle StyleOf(IVisualManagerObject visuManager)
		{
			IVisualManagerViewSettings5 settings = visuManager.ViewSettings as IVisualManagerViewSettings5;
			if (settings == null || string.IsNullOrEmpty(settings.VisualizationStyle) || APEnvironment.VisualizationStylesRepository == null)
				return null;
			return APEnvironment.VisualizationStylesRepository.FindStyle(settings.VisualizationStyle);
		}

		internal static IVisualizationStyle PoolStyle(int nProjectHandle)
		{
			foreach (Guid gd in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
			{
				IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gd);
				if (!typeof(IVisualManagerObject).IsAssignableFrom(mos.ObjectType))
					continue;
				IVisualizationStyle style = StyleOf((IVisualManagerObject)APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gd).Object);
				if (style != null)
					return style;
			}
			return null;
		}

		/// <summary>The style's image entries: name and file, in the style's order.</summary>
		private static List<KeyValuePair<string, string>> Images(IVisualizationStyle style)
		{
			List<KeyValuePair<string, string>> images = new List<KeyValuePair<string, string>>();
			if (style != null)
			{
				foreach (IVisualizationStyleEntry entry in style.Entries)
				{
					IVisualizationStyleImage image = entry.Value as IVisualizationStyleImage;
					if (entry.Type == VisualizationStyleEntryType.Image && image != null)
						images.Add(new KeyValuePair<string, string>(entry.Name, image.ImageFilePath));
				}
			}
			return images;
		}

		private static IMetaObjectStub FindPool(int nProjectHandle, Guid gdParent)
		{
			foreach (Guid gd in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
			{
				IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gd);
				if (mos.ParentObjectGuid == gdParent && mos.Name == StyleImagePoolName && typeof(IImagePoolObject).IsAssignableFrom(mos.ObjectType))
					return mos;
			}
			return null;
		}

		/// <summary>Makes the pool below the parent hold the style's images: added where missing, removed where the style names none, its items set where they differ.</summary>
		private static void UpdatePool(int nProjectHandle, Guid gdParent, IVisualizationStyle style)
		{
			List<KeyValuePair<string, string>> images = Images(style);
			IMetaObjectStub mosPool = FindPool(nProjectHandle, gdParent);
			bool bWasUpdating = s_bUpdating;
			s_bUpdating = true;
			try
			{
				if (images.Count == 0)
				{
					if (mosPool != null)
						APEnvironment.ObjectMgr.RemoveObject(nProjectHandle, mosPool.ObjectGuid);
					return;
				}
				if (mosPool == null)
				{
					IObjectFactory factory = APEnvironment.CreateImagePoolFactory();
					IImagePoolObject2 newPool = factory != null ? factory.CreateObject(null, nProjectHandle) as IImagePoolObject2 : null;
					if (newPool == null)
						return;
					foreach (KeyValuePair<string, string> image in images)
						newPool.AddImagePoolItem(image.Key, image.Value);
					APEnvironment.ObjectMgr.AddObject(nProjectHandle, gdParent, Guid.NewGuid(), (IObject)newPool, StyleImagePoolName);
					return;
				}
				IImagePoolObject pool = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, mosPool.ObjectGuid).Object as IImagePoolObject;
				if (pool == null || HoldsImages(pool, images))
					return;
				IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, mosPool.ObjectGuid);
				try
				{
					IImagePoolObject2 poolToModify = mo.Object as IImagePoolObject2;
					if (poolToModify != null)
					{
						poolToModify.Clear();
						foreach (KeyValuePair<string, string> image in images)
							poolToModify.AddImagePoolItem(image.Key, image.Value);
					}
				}
				finally
				{
					APEnvironment.ObjectMgr.SetObject(mo, true, null);
				}
			}
			finally
			{
				s_bUpdating = bWasUpdating;
			}
		}

		private static bool HoldsImages(IImagePoolObject pool, List<KeyValuePair<string, string>> images)
		{
			if (pool.Count != images.Count)
				return false;
			for (int i = 0; i < images.Count; i++)
			{
				IImagePoolItem item = pool.GetImagePoolItem(i);
				if (item.ID != images[i].Key || item.FileID != images[i].Value)
					return false;
			}
			return true;
		}
	}
}
