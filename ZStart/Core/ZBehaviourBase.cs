using UnityEngine;

namespace ZStart.Core
{
    /// <summary>
    /// Base of the scene behaviours: a cached transform and whether Start has run.
    /// </summary>
    public class ZBehaviourBase : MonoBehaviour
    {
        protected bool _isStartEnd = false;
        private RectTransform _transform;

        public bool isStartEnd
        {
            get { return _isStartEnd; }
        }

        public RectTransform mTransform
        {
            get
            {
                if (_transform == null) _transform = transform as RectTransform;
                return _transform;
            }
        }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
            _isStartEnd = true;
        }
    }
}
