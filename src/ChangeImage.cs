/*
 * Switches a tk2d sprite between two sprite names set in the inspector.
 */
using UnityEngine;

public class ChangeImage : MonoBehaviour {
    public tk2dSprite image;
    public string type1Id;
    public string type2Id;


    public void ShowType1() {
        image.SetSprite (type1Id);
    }

    public void ShowType2() {
        image.SetSprite (type2Id);
    }
}
