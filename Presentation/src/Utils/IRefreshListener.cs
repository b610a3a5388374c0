/*
 * Callback contract for showing or hiding a refresh indicator.
 */
namespace Presentation.Utils
{
    public interface IRefreshListener
    {
        void ShowIndicator(bool show);
    }
}
