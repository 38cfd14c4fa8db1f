using ZStart.Core.Model;

namespace ZStart.Core.View
{
    /// <summary>
    /// A screen or a group of a screen: set up once when it wakes (Init), then made to appear and
    /// disappear. A panel displayed by ZUIController gets the WindowInfo it was displayed with.
    /// </summary>
    public abstract class ZUIGroup : ZUIBehaviour
    {
        protected bool _isOpen = false;
        private WindowInfo _windowInfo = new WindowInfo();

        public bool isOpen
        {
            get { return _isOpen; }
        }

        public WindowInfo windowInfo
        {
            get { return _windowInfo; }
            set { _windowInfo = value ?? new WindowInfo(); }
        }

        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        protected virtual void Init()
        {
        }

        public abstract void Appear();

        public abstract void Disappear();

        public virtual void Clear()
        {
        }
    }
}
