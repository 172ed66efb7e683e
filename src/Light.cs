/*
 * Shows a hover highlight: the sprite turns white when the pointer enters this object's collider
 * and grey (200/255) when it leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Light : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    int isEnter = 0;

    void OnMouseEnter()
    {
        spriteRenderer.color = new Color(255,255,255);
        isEnter = 10;
    }

    void OnMouseExit()
    {
        spriteRenderer.color = new Color(200f/255f,200f/255f,200f/255f);

    }
}
