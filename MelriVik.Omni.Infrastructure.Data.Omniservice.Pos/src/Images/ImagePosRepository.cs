/*
 * Fetches image views from the remote service. Each method packs its arguments into an anonymous
 * body and posts it with the inherited PostData to a fixed path, one path per kind of lookup.
 */
namespace MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Images
{
    using System.Collections.Generic;
    using MelriVik.Omni.Domain.DataModel.Base.Retail;
    using MelriVik.Omni.Domain.Services.Pos.Images;
    using MelriVik.Omni.Infrastructure.Data.Omniservice.Base;

    /// <summary>
    /// Repository for all Image-related web service operations.
    /// </summary>
    public class ImagePosRepository : BaseRepository, IImagePosRepository
    {
        #region IImagePosRepository Members

        public ImageView ImageGetByMediaId(string mediaId, ImageSize imageSize)
        {
            const string PATH = "ImageGetByMediaId";
            var body = new { mediaId, imageSize };

            return PostData<ImageView>(body, PATH);
        }

        public ImageView ImagePrinterLogoGetByStoreId(string storeId, ImageSize imageSize)
        {
            const string PATH = "ImagePrinterLogoGetByStoreId";
            var body = new { storeId, imageSize };

            return PostData<ImageView>(body, PATH);
        }

        /// <summary>
        /// Unlike the two lookups above, this one asks for a list: the body carries both ids, the
        /// size and how many images are wanted.
        /// </summary>
        public List<ImageView> ImagesGetByVariantId(string itemId, string variantId, ImageSize imageSize, int imageCount)
        {
            // The path name differs from the method name, so search for this string rather than
            // the method name when tracing the service call.
            const string PATH = "ImageGetByItemVariant";
            var body = new { itemId, variantId, imageSize, imageCount };

            return PostData<List<ImageView>>(body, PATH);
        }

        #endregion
    }
}
