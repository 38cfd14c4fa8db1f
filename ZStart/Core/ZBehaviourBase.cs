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

        /// <summary>
        /// Releases the behaviour: the base destroys its game object; a pooled object overrides
        /// Dispose(bool) to go back to its pool instead.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) Destroy(gameObject);
        }
    }
}
