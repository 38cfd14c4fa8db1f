namespace ZStart.Core.Model
{
    /// <summary>
    /// What a panel is displayed with: an id, a unique id, two free parameters and the name of the
    /// panel to go back to.
    /// </summary>
    public class WindowInfo
    {
        public long id = 0;
        public string uid = string.Empty;
        public object param1 = null;
        public object param2 = null;
        public string parent = string.Empty;
    }
}
