/*
 * Once at start, sets the alpha of every SpriteRenderer in this object's descendants to
 * targetAlpha, keeping each colour's RGB.
 */
using UnityEngine;

public class Alpha : MonoBehaviour
{
    public float targetAlpha;

    void Start()
    {
        // 设置当前对象及其所有子对象的Color A值
        SetChildObjectsAlpha(transform, targetAlpha);
    }

    // 设置当前对象及其所有子对象的Color A值
    void SetChildObjectsAlpha(Transform parent, float alpha)
    {
        // Iterating a Transform yields only direct children; the recursive call reaches deeper
        // levels, while a renderer on the root object itself is not touched.
        foreach (Transform child in parent)
        {
            SpriteRenderer spriteRenderer = child.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                Color color = spriteRenderer.color;
                spriteRenderer.color = new Color(color.r, color.g, color.b, alpha);
            }
            // 递归设置子对象
            SetChildObjectsAlpha(child, alpha);
        }
    }
}
