namespace DorraLor.FPQuality.Enumerations
{
    /// <summary>
    /// Kind of screen hosted by a tab; the openers of TabStrip look tabs up by it.
    /// </summary>
    public enum TabStripItemType
    {
        None,
        ViewAccount,
        EditAccount,
        ViewCheck,
        ViewCheckByPhase,
        EditCheck,
        ViewFeature,
        EditFeature,
        ViewReference,
        EditReference,
        ViewAcceptance,
        EditAcceptance,
        ViewSampling,
        EditSampling,
        ViewUtensil,
        EditUtensil,
        ViewPhase,
        EditPhase,
        ViewPlan,
        EditPlan,
        ViewNonconformity,
        EditNonconformity,
        ViewNonconformitySolution,
        EditNonconformitySolution,
        ImportJob,
        ViewJobAll,
        ViewJobProduction,
        ViewJobHistory,
        ViewHistoryCheck,
        ViewHistoryCheckReport,
        ViewCheckPlanReport
    }
}
