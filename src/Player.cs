/*
 * Each frame moves the object to the mouse's world Y, clamped to minY..maxY, keeping its X and Z.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float minY = -5f;
    public float maxY = 5f;

    void Start()
    {

    }

    void Update()
    {
        // 限制物体在上下范围内
        float newY = Mathf.Clamp(Camera.main.ScreenToWorldPoint(Input.mousePosition).y, minY, maxY);
        transform.position = new Vector3(transform.position.x, newY, transform.position.z);
    }
}
