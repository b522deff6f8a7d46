using UnityEngine;

/// <summary>
/// A note sent by a tap: it starts at the singer, flies up for a short while, then goes back to the
/// Graveyard pool.
/// </summary>
public class Note : MonoBehaviour
{
    private float time;

    public void Init(Transform from)
    {
        transform.position = from.position;
        time = 0;
        gameObject.SetActive(true);
    }

    void Update()
    {
        // Rises 3 units per second for one second.
        transform.localPosition += new Vector3(0, 3f * Time.deltaTime, 0);
        time += Time.deltaTime;
        if (time >= 1f)
        {
            GraveyardManager.instance.AddGraveyardNote(transform);
        }
    }
}
