using UnityEngine;

/// <summary>
/// A note of one lane. The object placed in the scene has ID 0 and is the template that write
/// clones; every clone falls like the rail (ABCD) onto the judgement line Yy at its 100th frame
/// and is judged on its lane's key.
/// </summary>
public abstract class note : MonoBehaviour
{
    public float Xx;
    public float Yy;
    float noteY;
    int time = 0;
    int ID;
    KeyCode key;
    int perfectWindow = 5;
    int goodWindow = 5;

    protected note(int id, KeyCode key)
    {
        ID = id;
        this.key = key;
    }

    void Start()
    {
        noteY = Yy + 40f;
    }

    void Update()
    {
        if (ID == 0)
        {
            return;
        }
        noteY -= 0.4f;
        time++;
        transform.position = new Vector2(Xx, noteY);

        if (time > 100 + perfectWindow + goodWindow)
        {
            pro.Miss++;
            pro.Combo = 0;
            Destroy(gameObject);
        }
        // A press further off than perfectWindow + goodWindow frames leaves the note alone.
        else if (Input.GetKeyDown(key) && time >= 100 - perfectWindow - goodWindow)
        {
            if (time >= 100 - perfectWindow && time <= 100 + perfectWindow)
            {
                pro.Pure();
            }
            else
            {
                pro.Great();
            }
            Instantiate(GameObject.Find("hammer"), transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}

public class noteD : note
{
    public static int CID = 0;

    public noteD() : base(CID, KeyCode.D)
    {
    }
}

public class noteF : note
{
    public static int CID = 0;

    public noteF() : base(CID, KeyCode.F)
    {
    }
}

public class noteJ : note
{
    public static int CID = 0;

    public noteJ() : base(CID, KeyCode.J)
    {
    }
}

public class noteK : note
{
    public static int CID = 0;

    public noteK() : base(CID, KeyCode.K)
    {
    }
}

public class noteL : note
{
    public static int CID = 0;

    public noteL() : base(CID, KeyCode.L)
    {
    }
}
