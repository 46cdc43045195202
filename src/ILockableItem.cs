/// <summary>
/// Item exposing a read-only flag that tells whether it is locked.
/// </summary>
public interface ILockableItem : IItem
{
    bool locked { get; }
}
