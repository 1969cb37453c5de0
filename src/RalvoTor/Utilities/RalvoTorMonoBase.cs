/*
 * Caches three component lookups and forwards engine calls to overridable hooks. Each cached
 * getter fills its field on first read, and again after the cached object is destroyed, because
 * the check uses Unity's object null test. Awake, Start, Update and LateUpdate each call their
 * matching On hook. OnEnable and OnDisable are themselves the virtual engine methods, so
 * subclasses override those directly.
 */
using UnityEngine;

namespace RalvoTor.Utilities
{
    /// <summary>
    /// Caches the common components on first use and turns the engine's messages into virtual
    /// steps. A subclass that declares its own Awake, Start or Update hides the matching step.
    /// </summary>
    public class RalvoTorMonoBase : MonoBehaviour
    {
        private Transform _cachedTransform;
        private Renderer _cachedRenderer;
        private Collider _cachedCollider;

        public Transform CachedTransform
        {
            get
            {
                if (!_cachedTransform)
                    _cachedTransform = transform;
                return _cachedTransform;
            }
        }

        public Renderer CachedRenderer
        {
            get
            {
                // GetComponent returns null when there is no Renderer, so each later read repeats
                // the lookup.
                if (!_cachedRenderer)
                    _cachedRenderer = GetComponent<Renderer>();
                return _cachedRenderer;
            }
        }

        public Collider CachedCollider
        {
            get
            {
                if (!_cachedCollider)
                    _cachedCollider = GetComponent<Collider>();
                return _cachedCollider;
            }
        }

        private void Awake()
        {
            OnAwake();
        }

        private void Start()
        {
            OnStart();
        }

        private void Update()
        {
            OnUpdate();
        }

        private void LateUpdate()
        {
            OnLateUpdate();
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnLateUpdate()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }
}
