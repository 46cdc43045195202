/// <summary>
/// Anything that can be told to update its state through Refresh.
/// </summary>
public interface IRefreshable
{
    void Refresh();
}
