/*
 * Serves item, media and printer-logo images from a repository and keeps item/variant images in a
 * cache shared by every instance. Media and logo lookups go straight to the repository. Item
 * lookups check the cache first and call the repository only on a miss, then store what it
 * returns. The async wrappers run the sync calls on the thread pool, and async item lookups run
 * one at a time behind a static semaphore. ClearImageCache empties the cache.
 */
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Utils;
using MelriVik.Omni.Domain.Services.Pos.Images;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MelriVik.Mobile.POS.Core.Domain.Images
{
    public class ImagePosService
    {
        private IImagePosRepository iImageRepository;
        /// <summary>
        /// Static with a single slot, so all instances share it and only one async item-image
        /// lookup runs at any moment.
        /// </summary>
        private static SemaphoreSlim imageSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Shared by all instances and created the first time either cache helper runs.
        /// </summary>
        private static ImageCache imageCache;

        public ImagePosService(IImagePosRepository iImageRepository)
        {
            this.iImageRepository = iImageRepository;
        }

        public ImageView ImageGetByMediaId(string mediaId, ImageSize imageSize)
        {
            return iImageRepository.ImageGetByMediaId(mediaId, imageSize);
        }

        public ImageView ImagePrinterLogoGetByStoreId(string storeId, ImageSize imageSize)
        {
            return iImageRepository.ImagePrinterLogoGetByStoreId(storeId, imageSize);
        }
        
        /// <summary>
        /// A cached but empty list counts as a miss. Crossfade is false for cached images and true
        /// for newly fetched ones. When cachedImagesOnly is true, a miss returns null and skips the
        /// repository.
        /// </summary>
        public List<ImageView> ImageGetByRetailItemId(string itemId, string variantId, ImageSize imageSize, int imageCount, bool cachedImagesOnly = false)
        {
            var itemImages = GetItemFromCache(itemId, variantId, imageSize);
            if (itemImages?.Count > 0)
            {
                itemImages.ForEach(x => x.Crossfade = false);
                return itemImages;
            }
            else if (!cachedImagesOnly)
            {
                var images = iImageRepository.ImagesGetByVariantId(itemId, variantId, imageSize, imageCount);
                // Stores the fetched list under this item, variant and size, so the next call with
                // the same three values takes the cached branch.
                AddImageToCache(itemId, variantId, imageSize, images);
                images.ForEach(x => x.Crossfade = true);
                return images;
            }
            else
                return null;
        }

        public async Task<ImageView> ImageGetByMediaIdAsync(string mediaId, ImageSize imageSize)
        {
            return await Task.Run(() => ImageGetByMediaId(mediaId, imageSize));
        }

        public async Task<ImageView> ImagePrinterLogoGetByStoreIdAsync(string storeId, ImageSize imageSize)
        {
            return await Task.Run(() => ImagePrinterLogoGetByStoreId(storeId, imageSize));
        }

        public async Task<List<ImageView>> ImageGetByRetailItemIdAsync(string itemId, string variantId, ImageSize imageSize, int imageCount, bool cachedImagesOnly = false)
        {
            // The slot is taken before Task.Run and released in finally, so a lookup that throws
            // still frees it for the next caller.
            await imageSemaphore.WaitAsync();
            try
            {
                return await Task.Run(() => ImageGetByRetailItemId(itemId, variantId, imageSize, imageCount, cachedImagesOnly));
            }
            finally
            {
                imageSemaphore.Release();
            }
        }

        private static void AddImageToCache(string itemId, string variantId, ImageSize imageSize, List<ImageView> itemImages)
        {
            if (imageCache == null)
            {
                imageCache = new ImageCache();
            }
            imageCache.AddImageToCache(new ImageCache.ImageCacheItem
            {
                ImageSize = imageSize,
                VariantId = variantId,
                ItemId = itemId,
                Images = itemImages
            });
        }

        private static List<ImageView> GetItemFromCache(string itemId, string variantId, ImageSize imageSize)
        {
            if (imageCache == null)
            {
                imageCache = new ImageCache();
            }
            return imageCache.GetItemFromCache(itemId, variantId, imageSize);
        }

        public static void ClearImageCache()
        {
            // Does nothing if no lookup has created the cache yet.
            imageCache?.Clear();
        }
    }
}
