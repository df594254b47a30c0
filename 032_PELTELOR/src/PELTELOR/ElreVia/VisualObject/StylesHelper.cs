using System;
using System.IO;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The image pools the images of a visualisation style are kept in, each named "__VisualizationStyle": one
	/// below the application of a visualisation manager (its style's images) and one at the top of the project
	/// (the pool's: the style of the project's first manager). Only this helper changes them; the project event
	/// watcher refuses any other change. Written from its callers (the project event watcher).
	/// </summary>
	internal class StylesHelper
	{
		internal const string StyleImagePoolName = "__VisualizationStyle";

		private static bool s_bModifyingImagePool;

		private readonly IVisualManagerObject _visuManager;

		public StylesHelper(IVisualManagerObject visuManager)
		{
			_visuManager = visuManager;
		}

		/// <summary>Whether a change of a style image pool is to be refused (it is, unless this helper makes it).</summary>
		public static bool PreventImagePoolModifications()
		{
			return !s_bModifyingImagePool;
		}

		/// <summary>Adds the style image pool below the manager's application where it has none.</summary>
		public void CreateImagePoolIfNecessary()
		{
			CreateIfNecessary(_visuManager.MetaObject.ProjectHandle, _visuManager.MetaObject.ParentObjectGuid);
		}

		/// <summary>The style image pool below the manager's application holds the images of the manager's style.</summary>
		public void AssureImagePoolUpToDate()
		{
			FillWithStyleImages(CreateIfNecessary(_visuManager.MetaObject.ProjectHandle, _visuManager.MetaObject.ParentObjectGuid), StyleOf(_visuManager));
		}

		/// <summary>Adds the style image pool at the top of the project where it has none.</summary>
		public static void CreatePoolImagePoolIfNecessary(int nProjectHandle)
		{
			CreateIfNecessary(nProjectHandle, Guid.Empty);
		}

		/// <summary>The style image pool at the top of the project holds the images of the style of the project's first manager.</summary>
		public static void AssurePoolImagePoolUpToDate(int nProjectHandle)
		{
			IMetaObjectStub[] managers = Utilities.FindObjectsByType(nProjectHandle, typeof(IVisualManagerObject));
			IVisualManagerObject firstManager = managers.Length > 0 ? (IVisualManagerObject)APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, managers[0].ObjectGuid).Object : null;
			FillWithStyleImages(CreateIfNecessary(nProjectHandle, Guid.Empty), firstManager != null ? StyleOf(firstManager) : null);
		}

		private static IVisualizationStyle StyleOf(IVisualManagerObject visuManager)
		{
			IVisualManagerViewSettings5 viewSettings = visuManager.ViewSettings as IVisualManagerViewSettings5;
			if (viewSettings == null || string.IsNullOrEmpty(viewSettings.VisualizationStyle) || APEnvironment.VisualizationStylesRepository == null)
				return null;
			return APEnvironment.VisualizationStylesRepository.FindStyle(viewSettings.VisualizationStyle);
		}

		private static IMetaObjectStub CreateIfNecessary(int nProjectHandle, Guid gdParent)
		{
			foreach (IMetaObjectStub mos in Utilities.FindObjectsByType(nProjectHandle, typeof(IImagePoolObject)))
			{
				if (mos.ParentObjectGuid == gdParent && mos.Name == StyleImagePoolName)
					return mos;
			}
			IMetaObject moPool = APEnvironment.ObjectMgr.AddObject(nProjectHandle, gdParent, Guid.NewGuid(), new ImagePoolObject(), StyleImagePoolName);
			return APEnvironment.ObjectMgr.GetMetaObjectStub(moPool.ProjectHandle, moPool.ObjectGuid);
		}

		/// <summary>Adds each image of the style (an image entry whose file is there) the pool does not hold yet, by the entry's name.</summary>
		private static void FillWithStyleImages(IMetaObjectStub mosPool, IVisualizationStyle style)
		{
			if (style == null)
				return;
			IMetaObject mo = null;
			s_bModifyingImagePool = true;
			try
			{
				mo = APEnvironment.ObjectMgr.GetObjectToModify(mosPool.ProjectHandle, mosPool.ObjectGuid);
				IImagePoolObject pool = (IImagePoolObject)mo.Object;
				foreach (IVisualizationStyleEntry entry in style.Entries)
				{
					IVisualizationStyleImage image = entry.Value as IVisualizationStyleImage;
					int iIndex = -1;
					if (entry.Type == VisualizationStyleEntryType.Image && image != null && File.Exists(image.ImageFilePath) && !pool.ContainsID(entry.Name, ref iIndex))
						pool.AddImagePoolItem(entry.Name, image.ImageFilePath);
				}
			}
			finally
			{
				if (mo != null)
					APEnvironment.ObjectMgr.SetObject(mo, true);
				s_bModifyingImagePool = false;
			}
		}
	}
}
