/// <summary>
/// A target-list entry: a character and its mutable weight, which filters rank by.
/// </summary>
public class CharacterTarget
{
    public ASteinCharacterBase character;
    public int weights;

    public CharacterTarget(ASteinCharacterBase character, int weights)
    {
        this.character = character;
        this.weights = weights;
    }
}
