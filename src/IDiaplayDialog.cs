/// <summary>
/// A dialog that reports whether it needs showing and shows itself, returning a bool.
/// </summary>
public interface IDiaplayDialog
{
    bool NeedShow();
    bool Show();
}
