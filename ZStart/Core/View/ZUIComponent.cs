namespace ZStart.Core.View
{
    /// <summary>
    /// A part of a screen that is shown and hidden on its own.
    /// </summary>
    public abstract class ZUIComponent : ZUIBehaviour
    {
        public abstract void Show();

        public abstract void UnShow();

        public virtual void Clear()
        {
        }
    }
}
