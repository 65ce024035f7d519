/*
 * Base for level intro effects. A subclass supplies Setup, Animate and its Active and Done state.
 * Trigger runs Animate as a coroutine on this component, and FindTargets collects the active
 * objects tagged targetTag into a new list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Aurora
{
    public abstract class BaseLevelIntro : MonoBehaviour
    {
        public string targetTag = string.Empty;
        public float duration = 1.0f;
        public float startOffset = 0.0f;

        public abstract bool Active
        {
            get;
        }

        public abstract bool Done
        {
            get;
        }

        public abstract IEnumerator Setup();

        public abstract IEnumerator Animate();

        public void Trigger()
        {
            StartCoroutine(Animate());
        }

        protected List<GameObject> FindTargets()
        {
            return new List<GameObject>(GameObject.FindGameObjectsWithTag(targetTag));
        }
    }
}
