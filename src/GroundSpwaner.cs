/*
 * Keeps an endless ground strip. The tiles are children of this spawner, so moving the spawner
 * left scrolls all of them. The leading tile is replaced once it has scrolled past GROUND_END.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroundSpwaner : MonoBehaviour {
    public GameObject groundObject;

    private bool isScroll;

	private List<GameObject> grounds = new List<GameObject>();

	void Start ()
    {
        isScroll = false;

        // Init game mode.
        for (int i = 0; i < UConstant.GROUND_NUM; i++)
        {
            float vX = i * UConstant.GROUND_LENGHT;

            // The tile is instantiated at a world position and then parented, and parenting keeps
            // that world position.
            GameObject go = (GameObject)Instantiate(groundObject, new Vector2(vX, UConstant.GROUND_Y), Quaternion.identity);
            go.transform.parent = transform;

            grounds.Add(go);
        }

        SetScroll(true);
    }

    void Update ()
    {
        // Once the first tile passes GROUND_END by half a tile, it is destroyed and a new one is
        // placed after the second.
        if (grounds[0].transform.position.x + UConstant.GROUND_LENGHT / 2 < UConstant.GROUND_END)
        {
            GenerateGrounds();
        }

        if (isScroll)
        {
            float vX = transform.position.x - UConstant.GROUND_MOVING_SPEED * Time.smoothDeltaTime;
            transform.position = new Vector3(vX, transform.position.y, transform.position.z);
        }

    }

    public void SetScroll(bool isScroll)
    {
        this.isScroll = isScroll;
    }

    private void GenerateGrounds()
    {
        // Needs at least two tiles. Positions are world coordinates, so the new tile lines up even
        // though the parent has moved.
        Vector2 v2 = new Vector2(grounds[1].transform.position.x + UConstant.GROUND_LENGHT, UConstant.GROUND_Y);
        
        GameObject go = (GameObject)Instantiate(groundObject, v2, Quaternion.identity);
        go.transform.parent = transform;

        grounds.Add(go);

        // Destroy takes effect later in the frame, but removal from the list is immediate, so the
        // next Update already sees the new first tile.
        Destroy(grounds[0]);
        grounds.Remove(grounds[0]);
    }
}
