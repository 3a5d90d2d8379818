/// <summary>
/// What a movable object does while it is used on a fuzzy, and when it leaves it.
/// </summary>
public interface IChangeSprite
{
    void ChangeSpriteUpdate(Fuzzy fuzzy, bool wasDropped);
    void ChangeSpriteOnRemove();
}
