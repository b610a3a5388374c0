// Namespaces the screens import although no type of theirs is used.
namespace Presentation.Activities.CustomerDetail
{
}

namespace Presentation.Activities.POS
{
}

namespace Presentation.Extensions
{
}

namespace Presentation.Interfaces
{
}

namespace MelriVik.Omni.GUIExtensions.Android.PopupInfo
{
}
