/*
 * Pools note objects. Spent notes are parked inactive under the Graveyard object, and
 * GetGraveyardNote hands back the oldest parked note or, when none is parked, an inactive clone of
 * the Note template.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraveyardManager : MonoBehaviour 
{
    public static GraveyardManager instance;

    private Transform graveyard;
    private Transform note;

    private List<Transform> graveyardNote = new List<Transform>();

    void Start ()
    {
        instance = this;

        graveyard = transform.parent.FindChild("Gameplay").FindChild("Graveyard");
        note = graveyard.FindChild("Note");
    }

    public void AddGraveyardNote(Transform t)
    {
        graveyardNote.Add(t);
        // The note is hidden and parked until GetGraveyardNote hands it out again.
        t.gameObject.SetActive(false);
        t.SetParent(graveyard);
    }

    public Transform GetGraveyardNote()
    {
        if(graveyardNote.Count == 0)
        {
            // Renaming the clone to "Note" drops the "(Clone)" suffix Instantiate adds.
            Transform createNote = (Transform)Instantiate(note, new Vector3(0, 0, 0), Quaternion.identity);
            createNote.gameObject.name = "Note";
            createNote.gameObject.SetActive(false);
            return createNote;
        }

        // Notes leave in the order they were parked.
        Transform pooledNote = graveyardNote[0];
        graveyardNote.RemoveAt(0);

        return pooledNote;
    }
}
