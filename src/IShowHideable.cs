/// <summary>
/// Element notified through OnShow and OnHide that reports whether it is showing.
/// </summary>
public interface IShowHideable
{
    bool isShowing { get; }
    void OnShow();
    void OnHide();
}
