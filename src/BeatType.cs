/// <summary>
/// The two kinds of beat. The left button (Left) hits a Weak beat and the right button (Right) a
/// Strong one, so each pair is one value under two names.
/// </summary>
public enum BeatType
{
    Weak,
    Strong,
    Left = Weak,
    Right = Strong
}
