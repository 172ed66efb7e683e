/*
 * Numbers each hammer from the static UID counter; the first instance (ID 0) stays as a template,
 * and every later one swings 45 degrees about Z over rotationDuration seconds, then destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class hammer : MonoBehaviour
{
    static int UID;
    int ID;
    public float rotationSpeed = 180f; // 旋转速度
    public float rotationDuration = 0.25f; // 旋转时间
    void Start()
    {
        ID = UID;
        UID++;
        if (ID > 0)
        {
            StartCoroutine(RotateAndDestroyCoroutine());
        }
    }

    IEnumerator RotateAndDestroyCoroutine()
    {
        float elapsedTime = 0f;
        Quaternion startRotation = transform.rotation;
        Quaternion targetRotation = startRotation * Quaternion.Euler(0f, 0f, 45f); // 锤子旋转45度

        // 旋转锤子
        while (elapsedTime < rotationDuration)
        {
            // The fraction is elapsed over duration: with 0.25 s, at 0.125 s the hammer sits at
            // 22.5 degrees.
            transform.rotation = Quaternion.Slerp(startRotation, targetRotation, elapsedTime / rotationDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // 确保锤子最终旋转到目标角度
        transform.rotation = targetRotation;

        // 删除当前锤子对象
        Destroy(gameObject);
    }
}
