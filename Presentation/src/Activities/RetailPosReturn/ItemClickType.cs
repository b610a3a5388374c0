/*
 * Lists how an item click is interpreted: a plain click, a quantity decrease or a quantity
 * increase.
 */
namespace Presentation.Activities.RetailPosReturn
{
    public enum ItemClickType
    {
        Normal = 0,
        DecreaseQuantity = 1, 
        IncreaseQuantity = 2
    }
}
