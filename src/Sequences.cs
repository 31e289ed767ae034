using UnityEngine;
using DG.Tweening;

/// <summary>
/// Sequence example.<para/>
/// First animation: cube goes up.<para/>
/// Second animation: cube rotates (synchronous with the previous step, since we're using Join).<para/>
/// Third animation: cube Y scale gets set to 0.2 (appended after the first two).<para/>
/// A relative move on X spans the whole sequence, and the sequence plays 4 loops back and forth.
/// </summary>
public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        // Create a sequence
        Sequence seq = DOTween.Sequence();
        // First animation (absolute position change)
        seq.Append(target.DOMoveY(2, 1));
        // Rotate at the same time of previous move
        seq.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        // Scale down AFTER the move and the rotation
        seq.Append(target.DOScaleY(0.2f, 1));
        // Move by 4 units (relative) on X axis over the whole sequence
        seq.Insert(0, target.DOMoveX(4, seq.Duration()).SetRelative());
        // Play the whole sequence 4 loops back and forth
        seq.SetLoops(4, LoopType.Yoyo);
    }
}
