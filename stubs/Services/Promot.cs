// Stand-in for the cross-promotion SDK: promotion off (no promotion server here) and a timed UI animation.
using UnityEngine;
using UnityEngine.Events;

namespace PromotSystem
{
    public class PromotSystemManagers : MonoBehaviour
    {
        static PromotSystemManagers instance;

        public bool enablePromot = false;

        public static PromotSystemManagers Instance()
        {
            return ServiceObject.Get(ref instance);
        }
    }

    public class UiAnimation : MonoBehaviour
    {
        public int loop;
        public float duration = 0.5f;

        float remaining;
        bool playing;
        bool unscaled;
        UnityAction onEnd;

        public void PlayOnce(UnityAction onEnd, bool ignoreTimeScale)
        {
            this.onEnd = onEnd;
            unscaled = ignoreTimeScale;
            remaining = duration;
            playing = true;
            Debug.Log("UiAnimation: PlayOnce " + name + " (" + duration + " s" + (ignoreTimeScale ? ", unscaled)" : ")"));
        }

        void Update()
        {
            if (!playing)
            {
                return;
            }
            // Nothing is animated: the component only counts the duration down, scaled or
            // unscaled, and calls onEnd once when the time runs out.
            remaining -= unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (remaining <= 0)
            {
                playing = false;
                UnityAction end = onEnd;
                onEnd = null;
                Debug.Log("UiAnimation: " + name + " ended");
                if (end != null)
                {
                    end();
                }
            }
        }
    }
}
