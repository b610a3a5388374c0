/*
 * Shows one-off guide overlays that point at a view, and tracks per staff member of the current
 * terminal how many more times each hint type may appear. ShowHint reads the stored hint through
 * GetHint, shows the overlay only while its remaining count is above zero, and then saves the hint
 * through SaveHint. Read and save failures are swallowed, so a failing hint store does not raise
 * errors from ShowHint. Clearing and resetting report errors through HandleUIException with a
 * dialog.
 */
using System;
using Android.App;
using Android.Content;
using Infrastructure.Data.SQLite.Pos.Hints;
using MelriVik.Omni.Domain.DataModel.Pos.Hints;
using MelriVik.Omni.Domain.Services.Pos.Hints;
using Presentation.Utils;
using SelvoVex.IR.Jaldadex.ShowCaseViewLib;
using SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs;
using Exception = System.Exception;
using View = Android.Views.View;

namespace Presentation.Models
{
    public class HintModel : BaseModel
    {
        private HintService hintService;

        public HintModel(Context context, IRefreshListener refreshListener = null) : base(context, refreshListener)
        {
            hintService = new HintService(new HintRepository());
        }

        public bool ShowHint(Activity activity, Hint.HintTypes hintType, View targetView, int titleResource, int messageResource, bool showButtonLeft = false)
        {
            Hint hint = GetHint(hintType);
            // A count of zero or less skips the overlay and returns false, so the result tells the
            // caller whether a guide was put on screen.
            if (hint.ShowCountLeft > 0)
            {
                new GuideView.Builder(activity)
                .SetTitle(activity.GetString(titleResource))
                .SetContentText(activity.GetString(messageResource))
                .SetGravity(Gravity.Auto)
                .SetDismissType(DismissType.Anywhere)
                .SetTargetView(targetView)
                .SetContentTextSize(12)
                .SetTitleTextSize(14)
                .Build().Show();

                // Saved right after Show, before the user dismisses the overlay; this method does
                // not change the hint's fields itself.
                SaveHint(hint);

                return true;
            }
            return false;
        }

        //Hints are now tied to Staff
        public Hint GetHint(Hint.HintTypes hintType)
        {
            Hint hint = null;
            try
            {
                hint = hintService.GetHint(AppData.TerminalGetCurrent(Context).Staff.Id, hintType);
            }
            catch (Exception)
            {
                // On any lookup failure, such as a missing current terminal or staff, a new Hint
                // is returned, so ShowHint decides from that object's default count.
                hint = new Hint();
            }
            return hint;
        }

        public void SaveHint(Hint hint)
        {
            try
            {
                // Any save failure is ignored, so a hint that was just shown may appear again.
                hintService.SaveHint(hint, true);
            }
            catch (Exception)
            {
            }
        }

        public void ClearHints()
        {
            try
            {
                hintService.ClearHints(AppData.TerminalGetCurrent(Context).Staff.Id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

        public void ResetHints()
        {
            try
            {
                hintService.ResetHints(AppData.TerminalGetCurrent(Context).Staff.Id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }
    }
}
