/// <summary>
/// Contract with two callbacks that take no arguments, OnInstantiate and OnDestroy.
/// </summary>
public interface IPoolListener
{
    void OnInstantiate();
    void OnDestroy();
}
