using System;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The style a visualisation is shown in (written from its callers: the visual editor's renderer reads the background
	/// color from it, the element visibility conditions and the editor's context read it): the style the visualisation
	/// manager of the visualisation's application names, or for a visualisation outside an application that of the
	/// project's first manager that names one.
	/// </summary>
	[TypeGuid("{7E7C31CB-C794-49bf-9B2C-A600D0E832E8}")]
	public class StyleUtilities : IStyleUtilities3
	{
		public IVisualizationStyle DeriveStyle(int nProjectHandle, Guid objectGuid, out string stError)
		{
			stError = null;
			if (!APEnvironment.ObjectMgr.ExistsObject(nProjectHandle, objectGuid))
				return null;
			Guid gdApplication = Common.GetApplicationGuid(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid));
			if (gdApplication == Guid.Empty)
				return StylesHelper.PoolStyle(nProjectHandle);
			VisualManagerObject visuManager;
			if (!Utilities.IsApplicationWithVisuManager(nProjectHandle, gdApplication, out visuManager))
				return null;
			IVisualizationStyle style = StylesHelper.StyleOf(visuManager);
			IVisualManagerViewSettings5 settings = visuManager.ViewSettings as IVisualManagerViewSettings5;
			if (style == null && settings != null && !string.IsNullOrEmpty(settings.VisualizationStyle))
				stError = string.Format(Strings.VisualStyleNotInstalled, settings.VisualizationStyle);
			return style;
		}
	}
}
