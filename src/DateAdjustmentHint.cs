namespace Encore.BL.Summarization.PTD.View
{
    /// <summary>
    /// Tells a date adjustment how to pick the offset.
    /// </summary>
    public enum DateAdjustmentHint
    {
        PrecedingGapCheck
    }
}
