namespace Kitte
{
    /// <summary>
    /// Each value is a position in LocalizeDomain's text arrays, so members must keep their order.
    /// Tutorial tips and steps are read from a start id onwards, so each run stays consecutive.
    /// </summary>
    public enum LocalizeTextIdentifier
    {
        divide_tips_target,         // 0
        divide_tips_hint,
        divide_tips_undo,
        divide_tips_reset,
        divide_tips_tutorial,
        divide_step_0,              // 5
        divide_step_1,
        divide_step_2,
        divide_step_3,
        divide_step_4,
        cut_tips_current_size,      // 10
        cut_tips_target_size,
        cut_tips_undo,
        cut_tips_reset,
        cut_tips_tutorial,
        cut_step_0,                 // 15
        cut_step_1,
        cut_step_2,
        cut_step_3,
        cut_step_4,
        hint_title,                 // 20
        hint_yes,
        hint_no,
        menu_close,                 // 23
    }
}
