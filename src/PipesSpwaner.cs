/*
 * Spawns an endless scrolling course of obstacles as children of this spawner, which moves left
 * while scrolling is on. The course opens with a row of type-0 pipes. Whenever the leading
 * obstacle passes PIPES_END, it is destroyed and GenerateObstacles appends a new one. Runs of
 * type-0 pipes alternate with three randomly chosen special obstacles. The seven-entry arrays are
 * indexed by obstacle type, so obstacleObjects must hold at least seven prefabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PipesSpwaner : MonoBehaviour {
    public GameObject[] obstacleObjects;

    private bool isScroll;

    private List<GameObject> obstacles = new List<GameObject>();
    /// <summary>
    /// The gap added after an obstacle of each type; it is looked up by the previous obstacle's
    /// type.
    /// </summary>
    private float[] spacing = new float[] { 7f, 16.6f, 13.6f, 13.6f, 24.2f, 26.2f, 24.2f };
    private float[] vObstacleMinY = new float[] { -2.5f, -2.5f, -2.5f, -2.5f, -1f, 3f, -3f };
    private float[] vObstacleMaxY = new float[] { 5.5f, 5.5f, 2.5f, 5.5f, 3f, 5f, 1f };
    private int[] numbersOfObstacles = new int[] { 10, 1, 1, 1, 1, 1, 1 };
    private int lastObstacleType;
    private int obstacleCount;
    private int obstacleRandomCount;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // Cache pipe objects
        GameObject gObject = (GameObject)Instantiate(obstacleObjects[0], Vector2.zero, Quaternion.identity);
        Debug.Log("GarlaLia: ------------ PipeSpawner Awake");
        Destroy(gObject);
    }

	// Use this for initialization
	void Start ()
    {
        Debug.Log("GarlaLia: ------------ PipeSpawner Start");
        isScroll = false;

        // Init game mode.
        for (int i = 0; i < UConstant.PIPES_NUM; i++)
        {
            float vY = Random.Range(UConstant.PIPES_YMIN, UConstant.PIPES_YMAX);
            float vX = i * UConstant.PIPES_SPACING + UConstant.PIPES_START;

            GameObject gObject = (GameObject)Instantiate(obstacleObjects[0], new Vector2(vX, vY), Quaternion.identity);
            gObject.transform.parent = transform;

            obstacles.Add(gObject);
        }

        // The starting pipes count toward the first type-0 run.
        obstacleCount = UConstant.PIPES_NUM;
    }

	void Update () {
        if (obstacles[0].transform.position.x < UConstant.PIPES_END)
        {
            GenerateObstacles();
        }

        if (isScroll)
        {
            float vX = transform.position.x - UConstant.MOVING_SPEED * Time.smoothDeltaTime;
            transform.position = new Vector3(vX, transform.position.y, transform.position.z);          
        }
	}

    public void SetScroll(bool isScroll)
    {
        this.isScroll = isScroll;
    }

    private void GenerateObstacles()
    {
        int ot = this.lastObstacleType;
        int oCount;

        // Check random
        if(ot == 0) {
            // Integer Random.Range excludes its maximum, so the threshold is 10 to 15. It is
            // re-rolled on every call, so a run ends on the first call whose roll does not exceed
            // the count. A run is therefore never shorter than 10 pipes and always ends by 15.
            oCount = Random.Range(numbersOfObstacles[lastObstacleType], 16);
        } else 
        {
            oCount = numbersOfObstacles[lastObstacleType];
        }

        if (this.obstacleCount >= oCount)
        {
            this.obstacleCount = 0;

            // Three special obstacles follow each pipe run. While obstacleRandomCount is 0, 1 and
            // 2, a type from 1 to 6 is picked, since 7 is excluded. At 3 the type resets to 0 and
            // the counter clears. Special types have a threshold of 1, so a switch follows every
            // one of them.
            if (this.obstacleRandomCount >= 0 && this.obstacleRandomCount < 3)
            {
                ot = Random.Range(1, 7);
                this.obstacleRandomCount++;
            }
            else 
            {
                ot = 0;
                this.obstacleRandomCount = 0;
            }
        }

        float vY = Random.Range(vObstacleMinY[ot], vObstacleMaxY[ot]);
        // The gap comes from the previous obstacle's type, for example 24.2 after a type-4
        // obstacle, whatever the new type is.
        float vX = obstacles[obstacles.Count - 1].transform.position.x + spacing[lastObstacleType];
        GameObject gObject = (GameObject)Instantiate(obstacleObjects[ot], new Vector2(vX, vY), Quaternion.identity);
        gObject.transform.parent = transform;

        obstacles.Add(gObject);

        Destroy(obstacles[0]);
        obstacles.Remove(obstacles[0]);

        this.lastObstacleType = ot;
        this.obstacleCount++;
    }
}
