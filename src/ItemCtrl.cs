/*
 * Animates a collectible. The inside spins one way, the outline spins the other way, and the whole
 * object bobs vertically, all looping forever with HOTween. Once StarEndAnimate is called, it
 * replaces these with faster spins and a one-second shrink to zero scale, and then the object
 * destroys itself.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween;
using Holoville;

public class ItemCtrl : MonoBehaviour {
    void Start () {
        HOTween.To(inside,1,new TweenParms().Prop("eulerAngles",new PlugVector3Y(360),true).Delay(0).UpdateType(UpdateType.Update).Loops(-1,LoopType.Restart).Ease(EaseType.Linear));
        // PlugVector3Y(5,true) is relative, so the object rises 5 units from its start and eases
        // back in a yoyo loop.
        HOTween.To(transform,1,new TweenParms().Prop("position",new PlugVector3Y(5,true),true).Delay(0).UpdateType(UpdateType.Update).Loops(-1,LoopType.YoyoInverse).Ease(EaseType.EaseInOutSine));
        HOTween.To(outline,1,new TweenParms().Prop("eulerAngles",new PlugVector3Y(-360,true)).Delay(0).UpdateType(UpdateType.Update).Loops(-1,LoopType.Restart).Ease(EaseType.Linear)); 
    }

    public void StarEndAnimate() {
        // isover is only set here; the spins keep looping until Destroy removes the object.
        isover=true;
        HOTween.Kill(outline);
        HOTween.Kill(inside);
        HOTween.Kill(transform);
        HOTween.To(inside,0.3f,new TweenParms().Prop("eulerAngles",new PlugVector3Y(360),true).Delay(0).UpdateType(UpdateType.Update).Loops(-1,LoopType.Restart).Ease(EaseType.Linear));
        HOTween.To(outline,0.3f,new TweenParms().Prop("eulerAngles",new PlugVector3Y(-360,true)).Delay(0).UpdateType(UpdateType.Update).Loops(-1,LoopType.Restart).Ease(EaseType.Linear)); 
        HOTween.To(transform,1,new TweenParms().Prop("localScale",new Holoville.HOTween.Plugins.Core.PlugVector3(new Vector3(0,0,0))).Delay(0).UpdateType(UpdateType.Update).Loops(1,LoopType.Restart).Ease(EaseType.EaseOutExpo).OnComplete(Dispose));
    }

    private void Dispose() {
        Destroy(gameObject);
    }

    public Transform outline;
    public Transform inside;
    public bool isover=false;
}
