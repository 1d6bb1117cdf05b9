/// <summary>
/// Game-view display ratios, in the order of the ratio dropdown (its index is converted to this enum).
/// </summary>
public enum GameViewRatio
{
    _9_16,
    _3_4,
    _1_1
}
