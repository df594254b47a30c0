/*
 * Supplies the font-size renderer to the property view. One renderer is built in the constructor
 * and handed out for every request.
 */
namespace PELTELOR.ElreVia.VisualElem.RendererEditor
{
	using System;
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.PropertyView;

	internal sealed class FontSizeObjectRendererFactory : IPropertyViewRendererFactory
	{
		// singleton
		private FontSizeObjectRenderer _renderer;

		internal FontSizeObjectRendererFactory()
			: base()
		{
			_renderer = new FontSizeObjectRenderer();
		}

		#region IPropertyViewRendererFactory Members

		/// <summary>
		/// The guid is ignored, so every caller shares the same renderer instance.
		/// </summary>
		public IPropertyViewRenderer CreatePropertyViewRenderer(Guid guid)
		{
			return _renderer;
		}

		#endregion
	}
}
