using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    public Transform cubeA; // We will animate this using a shortcut
    public Transform cubeB; // We will animate this by creating a tween

    void Start()
    {
        // Each tween's end value is applied as an offset from the starting position because of
        // SetRelative.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        
        // Both animations run at the same time

        // Takes 1 second
        // Note that with the shortcut we can use constraints on a single axis (DOMoveX, DOMoveY and DOMoveZ)
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        // Generic getter/setter form, equivalent to the DOMove shortcut used for cubeA.
        DOTween.To(()=> cubeB.position, x=> cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
