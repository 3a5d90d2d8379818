/// <summary>
/// The sorting layers that scripts put renderers on.
/// </summary>
public enum SortingLayers
{
    StaticWallObjects,
    StaticBackgroundObject,
    PlacedBackgroundObject
}
