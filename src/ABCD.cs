using UnityEngine;

/// <summary>
/// A rail with noteCount 0 acts as a template that clones itself when write.spawnRail is set; clones
/// fall and expire.
/// </summary>
public class ABCD : MonoBehaviour
{
    float noteY;
    public float Yy;
    float noteX;
    int time = 0;
    /// <summary>
    /// Copies write.noteCount at creation, so clones made after a note spawn move while the first
    /// template stays still.
    /// </summary>
    int noteCount = write.noteCount;
    int perfectWindow = 5;
    int goodWindow = 5;

    void Start()
    {
        noteX = gameObject.transform.position.x;
        noteY = Yy + 40f;
    }

    void Update()
    {
        if (noteCount == 0)
        {
            time--;
            if (write.spawnRail > 0)
            {
                noteY = gameObject.transform.position.y;
                noteX = gameObject.transform.position.x;
                Instantiate(gameObject, new Vector3(noteX, noteY, 0), Quaternion.identity);
                write.spawnRail = 0;
            }
        }
        else
        {
            noteY -= 0.4f;
            time++;
        }

        transform.position = new Vector2(noteX, noteY);
        // Moving clones live 110 frames, so their lifetime depends on frame rate.
        if (time >= 100 + perfectWindow+goodWindow)
        {
            // 销毁此物体
            Destroy(gameObject);
        }
    }
}
