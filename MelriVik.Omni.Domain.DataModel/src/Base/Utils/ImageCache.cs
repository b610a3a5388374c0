using System.Collections.Generic;
using System.Linq;
using MelriVik.Omni.Domain.DataModel.Base.Retail;

namespace MelriVik.Omni.Domain.DataModel.Base.Utils
{
    /// <summary>
    /// Images of items kept in memory, by item, variant and size.
    /// </summary>
    public class ImageCache
    {
        public class ImageCacheItem
        {
            public string ItemId { get; set; }
            public string VariantId { get; set; }
            public ImageSize ImageSize { get; set; }
            public List<ImageView> Images { get; set; }
        }

        private readonly List<ImageCacheItem> items = new List<ImageCacheItem>();

        /// <summary>
        /// Replaces what is cached for the same item, variant and size.
        /// </summary>
        public void AddImageToCache(ImageCacheItem item)
        {
            lock (items)
            {
                items.RemoveAll(x => Matches(x, item.ItemId, item.VariantId, item.ImageSize));
                items.Add(item);
            }
        }

        /// <summary>
        /// The cached images, or null when none are cached.
        /// </summary>
        public List<ImageView> GetItemFromCache(string itemId, string variantId, ImageSize imageSize)
        {
            lock (items)
            {
                return items.FirstOrDefault(x => Matches(x, itemId, variantId, imageSize))?.Images;
            }
        }

        public void Clear()
        {
            lock (items)
            {
                items.Clear();
            }
        }

        private static bool Matches(ImageCacheItem item, string itemId, string variantId, ImageSize imageSize)
        {
            return item.ItemId == itemId && item.VariantId == variantId &&
                item.ImageSize?.Width == imageSize?.Width && item.ImageSize?.Height == imageSize?.Height;
        }
    }
}
