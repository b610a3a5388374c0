namespace MelriVik.Omni.Domain.Services.Pos.Items
{
    /// <summary>
    /// Marks the repositories that keep items.
    /// </summary>
    public interface IItemRepository
    {
    }
}
