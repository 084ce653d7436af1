/// <summary>
/// Base of the objects that play sounds.
/// </summary>
public abstract class AAudioPlayer
{
}
