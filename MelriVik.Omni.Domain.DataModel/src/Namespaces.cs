// Namespaces that parts of the app import without using a type from them. A namespace of another
// assembly is there only when it holds a type, so each holds this placeholder.
namespace MelriVik.Omni.Domain.DataModel.Base.Base
{
    internal static class NamespaceDoc
    {
    }
}

namespace MelriVik.Omni.Domain.DataModel.Base.Customers
{
    internal static class NamespaceDoc
    {
    }
}

namespace MelriVik.Omni.Domain.DataModel.Base.ExtendedVariants
{
    internal static class NamespaceDoc
    {
    }
}

namespace MelriVik.Omni.Domain.DataModel.Pos.LabelPrint
{
    internal static class NamespaceDoc
    {
    }
}

namespace MelriVik.Omni.Domain.DataModel.Pos.POSMenus
{
    internal static class NamespaceDoc
    {
    }
}

namespace MelriVik.Omni.Domain.DataModel.Pos.POSProcesses
{
    internal static class NamespaceDoc
    {
    }
}

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions.DiscountOffers
{
    internal static class NamespaceDoc
    {
    }
}

namespace MelriVik.Omni.Domain.DataModel.Loyalty.ViewModels
{
    /// <summary>
    /// Named by an alias in the return screen's adapter, which uses none of it.
    /// </summary>
    public class Message
    {
    }
}
