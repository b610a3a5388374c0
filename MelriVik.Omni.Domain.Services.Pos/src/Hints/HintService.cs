using MelriVik.Omni.Domain.DataModel.Pos.Hints;

namespace MelriVik.Omni.Domain.Services.Pos.Hints
{
    /// <summary>
    /// Hints are kept per staff member; a hint not kept yet is shown once.
    /// </summary>
    public class HintService
    {
        private IHintRepository iRepository;

        public HintService(IHintRepository iRepository)
        {
            this.iRepository = iRepository;
        }

        public Hint GetHint(string staffId, Hint.HintTypes hintType)
        {
            return iRepository.GetHint(staffId, hintType) ?? new Hint { StaffId = staffId, HintType = hintType };
        }

        /// <summary>
        /// With shown, one showing is counted off before the hint is saved.
        /// </summary>
        public void SaveHint(Hint hint, bool shown)
        {
            if (shown && hint.ShowCountLeft > 0)
            {
                hint.ShowCountLeft--;
            }
            iRepository.SaveHint(hint);
        }

        /// <summary>
        /// Shows none of the staff member's hints again.
        /// </summary>
        public void ClearHints(string staffId)
        {
            foreach (Hint.HintTypes hintType in System.Enum.GetValues(typeof(Hint.HintTypes)))
            {
                iRepository.SaveHint(new Hint { StaffId = staffId, HintType = hintType, ShowCountLeft = 0 });
            }
        }

        /// <summary>
        /// Shows the staff member's hints again.
        /// </summary>
        public void ResetHints(string staffId)
        {
            iRepository.DeleteHints(staffId);
        }
    }
}
