/*
 * Fetches images at a requested size: one by media id, a store's printer logo, or a given count
 * for an item variant.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Retail;

namespace MelriVik.Omni.Domain.Services.Pos.Images
{
    public interface IImagePosRepository
    {
        ImageView ImageGetByMediaId(string mediaId, ImageSize imageSize);
        ImageView ImagePrinterLogoGetByStoreId(string storeId, ImageSize imageSize);
        List<ImageView> ImagesGetByVariantId(string itemId, string variantId, ImageSize imageSize, int imageCount);
    }
}
