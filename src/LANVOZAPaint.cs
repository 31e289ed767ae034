/*
 * Serializable MonoBehaviour with no methods that only holds data for painting: drawing state,
 * grid snapping steps on x and z, the object and layer to paint, sounds, reset transform values
 * and a group list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LANVOZAPaint : MonoBehaviour
{
    public bool paintting = false; //是否处于绘制属性,状态为绘制，不可进行编辑
    public bool issnap = false; //绘制是否实用网格对齐

    public GameObject paint;
    public int paintlay;

    public float xsnap = 1;
    public float zsnap = 1;

    public AudioSource addSound;
    public AudioSource changeSound;

    public GameObject paintview; //复制体的额外层的根，用于控制整体显示与否
    public Vector3 resetScale;
    public Quaternion resetRotation;

    public GameObject group;
    public List<GameObject> groupitems = new List<GameObject>();
}
