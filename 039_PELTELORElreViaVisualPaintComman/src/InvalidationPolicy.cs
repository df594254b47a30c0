/*
 * Interfaces for looking up images by project handle, GUID, flag and image id, for
 * cache-invalidation events, and for transparent raster images that are stored per transparent
 * color.
 */
using System;
using PELTELOR.ElreVia.Core.Online;

namespace PELTELOR.ElreVia.VisualPaintCommands
{
    public interface IImageCache
    {
        ImageWrapper GetImage(int nProjectHandle, Guid contextObject, bool isApplication, string stImageId);
    }

    interface IImageCacheInvalidationPolicy
    {
        event EventHandler<OnlineEventArgs> InvalidateCacheByApplication;
        event EventHandler InvalidateCache;
    }

    interface IImageCacheForTransparency : IImageCache
    {
        RasterImageWrapper GetTransparentImage(int nProjectHandle, Guid gdApplication, string stImageId, uint uiTransparentColor);
        /// <summary>
        /// Takes the same key parameters as GetTransparentImage, plus the image itself.
        /// </summary>
        bool AddTransparentImage(int nProjectHandle, Guid gdApplication, RasterImageWrapper image, string stImageId, uint uiTransparentColor);
    }
}
