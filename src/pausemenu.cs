/*
 * Show sets TimeManager.scale to 0 and plays two named tweens; Hide restores scale 1 and hides
 * them. Root starts at zero scale.
 */
using UnityEngine;

public class pausemenu : MonoBehaviour {

	public string tweenName;
    public string houseTweenName;
	public RectTransform root;
	void Start()
	{
		root.localScale= Vector3.zero;
	}
	public void Show()
	{
		TimeManager.scale = 0;
		UITween.ShowTween(tweenName);
        UITween.ShowTween(houseTweenName);
    }

	public void Hide()
	{
		TimeManager.scale = 1;
		UITween.HideTween(tweenName);
        UITween.HideTween(houseTweenName);
    }

}
