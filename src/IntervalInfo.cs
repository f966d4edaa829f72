using System;
using System.Collections.Generic;

/// <summary>
/// A stage's beat pattern: StartInterval repeats every StartInterval.Time seconds, and each offset
/// adds one beat that many seconds after it.
/// </summary>
[Serializable]
public class IntervalInfo
{
    public BeatInfo StartInterval;
    public List<BeatInfo> IntervalOffset;
}
