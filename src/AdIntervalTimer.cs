using System.Collections.Generic;
using Belravio;

/// <summary>
/// The least time between two ads of a category; a category with no interval set has none.
/// </summary>
public class AdIntervalTimer
{
    private readonly Dictionary<AdCategory, long> intervals = new Dictionary<AdCategory, long>();
    private readonly Dictionary<AdCategory, float> lastTimes = new Dictionary<AdCategory, float>();

    /// <summary>
    /// True when the category was never reset or its interval has passed since the last reset.
    /// </summary>
    public bool Enable(AdCategory category, float now)
    {
        float last;
        long interval;
        if (!lastTimes.TryGetValue(category, out last))
        {
            return true;
        }
        intervals.TryGetValue(category, out interval);
        return now - last >= interval;
    }

    public void ResetTimer(AdCategory category, float now)
    {
        lastTimes[category] = now;
    }

    public void SetInterval(AdCategory category, long sec)
    {
        intervals[category] = sec;
    }
}
