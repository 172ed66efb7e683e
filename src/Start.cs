/*
 * Clicking this object starts a camera move to (0, CameraY, -10), hides every Canvas under
 * objectA, stops every AudioSource in the scene and enables all MonoBehaviours on objectB; the
 * move then runs across frames in Update.
 */
using UnityEngine;

public class Start : MonoBehaviour
{
    public Camera mainCamera; // 主摄像机
    public float transitionTime = 1f; // 过渡时间
    public GameObject objectA; // 对象A，点击后隐藏其下的Canvas
    public GameObject objectB; // 对象B，点击后启用其上的脚本
    public float CameraY; // 目标Y坐标

    private bool isTransitioning = false;
    private Vector3 targetPosition;
    private float transitionTimer = 0f;

    void Update()
    {
        // 检测鼠标点击
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Physics.Raycast tests only 3D colliders, so this object needs a 3D Collider for the
            // click to register.
            if (Physics.Raycast(ray, out hit))
            {
                // 如果点击了当前对象，进行摄像机过渡
                if (hit.collider.gameObject == gameObject)
                {
                    targetPosition = new Vector3(0f, CameraY, -10f); // 新的目标位置
                    isTransitioning = true; // 开始过渡
                                            // 隐藏所有的Canvas
                    Canvas[] canvases = objectA.GetComponentsInChildren<Canvas>();
                    foreach (Canvas canvas in canvases)
                    {
                        canvas.enabled = false;
                    }
                    AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
                    foreach (AudioSource audioSource in audioSources)
                    {
                        audioSource.Stop();
                    }

                    // GetComponents on objectB returns its disabled scripts too, which is what
                    // lets this loop switch them on.
                    MonoBehaviour[] scripts = objectB.GetComponents<MonoBehaviour>();
                    foreach (MonoBehaviour script in scripts)
                    {
                        // 在目标脚本上执行相应的操作，例如启用脚本
                        script.enabled = true;
                    }
                }
            }
        }

        // 在过渡过程中
        if (isTransitioning)
        {
            // 随着时间增加进行位置插值
            transitionTimer += Time.deltaTime / transitionTime;
            // Lerp restarts from the camera's current position each frame with a growing factor,
            // so motion eases out; e.g. with transitionTime 1 at 60 fps, the first frame covers
            // 1/60 of the gap and the last frame, at factor 1, snaps onto the target.
            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, targetPosition, transitionTimer);

            // 当过渡完成后，结束过渡
            if (transitionTimer >= 1f)
            {
                isTransitioning = false;
                // Resetting the timer lets a later click run a full transition again; a click
                // during a move keeps the current timer.
                transitionTimer = 0f;
            }
        }
    }
}
