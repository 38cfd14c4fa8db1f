namespace ZStart.Core.Manager
{
    /// <summary>
    /// Whether the top bar is shown, and whether it shows the head bar instead of the common bar.
    /// </summary>
    public class ShowInfo
    {
        public bool show;
        public bool head;

        public ShowInfo(bool show)
        {
            this.show = show;
        }

        public ShowInfo(bool show, bool head)
        {
            this.show = show;
            this.head = head;
        }
    }
}
