/*
 * Lists the kinds of hierarchy; MobileMenu is its only member.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Hierarchies
{
    public enum HierarchyType
    {
        MobileMenu
    }
}
