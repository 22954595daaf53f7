namespace Pelvavik
{
    /// <summary>
    /// One entry of the UI stack: which view to show, plus whatever data a subclass carries.
    /// </summary>
    public class BaseContext
    {
        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }

        public UIType ViewType { get; private set; }
    }
}
