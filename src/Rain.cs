/*
 * Only the instance holding the newest static ID spawns: every interval seconds it clones itself
 * at a random X and y = -90, and every instance falls at speed.
 */
using UnityEngine;

public class Rain : MonoBehaviour
{
    public float interval = 1f;
    public float speed = 20f;
    int RID = 0;
    public static int ID = 0;
    private float timer;
    void Start()
    {
        RID = ID;
    }
   
    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= interval && ID == RID)
        {
            float randomX = UnityEngine.Random.Range(-20f, 20f);
            // Each clone lives 1 second; after ID += 1 the spawner's RID no longer matches, and
            // the clone, reading the new ID in its Start, takes over spawning.
            Destroy(Instantiate(gameObject, new Vector3(randomX, -90, 0), Quaternion.identity), 1);
            timer = 0f;
            ID += 1;
        }

        transform.Translate(Vector3.down * speed * Time.deltaTime);
    }


}
