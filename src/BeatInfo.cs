using System;

/// <summary>
/// One beat: its time in seconds and its kind.
/// </summary>
[Serializable]
public class BeatInfo
{
    public float Time;
    public BeatType Type;
}
