/// <summary>
/// Something a fuzzy can be dropped into, and taken out of again.
/// </summary>
public interface IFuzzyInteractiveObject
{
    void FuzzyFallInToThisBath(Fuzzy fuzzy);
    void RemoveFuzzyFromObject();
}
