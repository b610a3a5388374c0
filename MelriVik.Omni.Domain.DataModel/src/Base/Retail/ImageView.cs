namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    /// <summary>
    /// An image as the back office sends it (Image holds base64).
    /// </summary>
    public class ImageView
    {
        public string Id { get; set; }
        public string Image { get; set; }
        public bool Crossfade { get; set; }
    }
}
