/// <summary>
/// Item whose lock state can be set; new hides ILockableItem's getter-only locked.
/// </summary>
public interface ILockChangable : ILockableItem, IItem
{
    new bool locked { get; set; }
}
