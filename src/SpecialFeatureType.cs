/// <summary>
/// The feature a tile used in the last action; None when it did not move.
/// </summary>
public enum SpecialFeatureType
{
    None,
    PulledByPlayer,
    PulledTo,
    PulledByMagnes
}
