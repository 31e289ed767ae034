/*
 * Shows one of two objects depending on whether promotion is enabled. While the promoted object is
 * active, it replays a UiAnimation every timeDuration seconds of unscaled time. The animation ends
 * through its completion callback when loop is 0, or through a 0.5 s delayed call otherwise, and
 * EndPlayAnimation restarts the timer and fires the yojoShake tween.
 */
using UnityEngine;
using PromotSystem;
using DG.Tweening;

public class MoreGameAnimation : MonoBehaviour
{
    public bool hasPromote = false;
    public GameObject hasObject;
    public GameObject noObject;

    public float timeDuration;
    public UiAnimation yoAnimation;

    private float timer;
    private bool isPlaying;

    // Use this for initialization
    void Start()
    {
        // Starting the timer at timeDuration makes the first play happen on the first active
        // frame.
        timer = timeDuration;
    }

    // Update is called once per frame
    void Update()
    {
        hasObject.SetActive(PromotSystemManagers.Instance().enablePromot);
        noObject.SetActive(!PromotSystemManagers.Instance().enablePromot);

        if (!hasObject.activeInHierarchy && !hasObject.activeSelf)
        {
            return;
        }

        // Unscaled time keeps the cycle going while the game's time scale is zero.
        timer += Time.unscaledDeltaTime;

        if (!isPlaying)
        {
            if (timer > timeDuration)
            {   
                isPlaying = true;
                UnityEngine.Events.UnityAction action = null;
                if(yoAnimation.loop == 0)
                {
                    action = 
                    ()=>
                    {
                        EndPlayAnimation();
                    };
                    
                }
                yoAnimation.PlayOnce(action, true);

                if(yoAnimation.loop != 0)
                {
                    DOVirtual.DelayedCall(0.5f, ()=>{ EndPlayAnimation();}, true);
                }
            }
        }
    }

    public void EndPlayAnimation()
    {
        timer = 0;
        isPlaying = false;
        UITween.ShowTween("yojoShake");
    }
}
