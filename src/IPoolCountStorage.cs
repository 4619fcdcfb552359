/// <summary>
/// Reports a pool amount as a single integer.
/// </summary>
public interface IPoolCountStorage
{
    int GetPoolAmount();
}
