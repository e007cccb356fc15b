using System;

namespace Encore.BL.Summarization.PTD.View
{
    /// <summary>
    /// Turns a device time into real time.
    /// </summary>
    public delegate DateTime DateOffsetAdjustments(DateTime date, DateAdjustmentHint hint);
}
