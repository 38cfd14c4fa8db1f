namespace ZStart.Core.Controller
{
    /// <summary>
    /// Whether the game waits for a reply (the loading mask is up).
    /// </summary>
    public class ZLoadingController
    {
        private static ZLoadingController _instance;

        public static ZLoadingController Instance
        {
            get
            {
                if (_instance == null) _instance = new ZLoadingController();
                return _instance;
            }
        }

        public bool loading = false;
    }
}
