using System;
using UnityEngine;

/// <summary>
/// One stage: its music, how long its beats run and their pattern.
/// </summary>
[Serializable]
public class StageInfo
{
    public AudioClip Bgm;
    public float PlayTime;
    public IntervalInfo BeatInfo;
}
