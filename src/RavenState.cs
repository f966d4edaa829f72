/// <summary>
/// The raven's flight: resting, approaching the orbit point, orbiting it, and returning home.
/// </summary>
public enum RavenState
{
    None,
    Approtch,
    Orbit,
    Return
}
