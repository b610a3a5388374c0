using MelriVik.Omni.Domain.DataModel.Pos.Hints;

namespace MelriVik.Omni.Domain.Services.Pos.Hints
{
    public interface IHintRepository
    {
        /// <summary>
        /// The staff member's hint of the type, or null when none is kept.
        /// </summary>
        Hint GetHint(string staffId, Hint.HintTypes hintType);
        void SaveHint(Hint hint);
        void DeleteHints(string staffId);
    }
}
