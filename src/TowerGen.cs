/*
 * Builds a tower downward from StartPos, one floor every 1.02 units, each with a background, two
 * side walls, floor segments left and right of a random hole, and one random obstacle. Start
 * builds InitialTowerSize floors; afterwards, whenever the agent comes within TowerGrowSize units
 * of the next floor's height, the hole size drops by one, never below 4, and that many floors are
 * added. Obstacles are switched on and off by their vertical distance to the agent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class TowerGen : MonoBehaviour
{
    private const int HalfBackFloorSize = 19;
    private const int FloorSize = 38;
    private const int MinHoleSize = 2;
    private const int MaxFloorIndex = 36;

    public GameObject[] FloorList;
    public GameObject SideWall;
    public GameObject[] FloorBack;
    public GameObject[] Obstacles;

    public Transform StartPos;
    public int InitialTowerSize;
    public int TowerGrowSize;
    /// <summary>
    /// The lower bound of 4 matches the smallest hole TowerGeneratorUpdate allows.
    /// </summary>
    [Range(MinHoleSize * 2, 31)]
    public int InitialGapSize;
    public Transform Agent;

    private Dictionary<int, GameObject> mFloorMap;
    private float mTileWidth;
    private float mHalfTileWidth;
    private int mBackIndex;
    private Vector3 mCurrentFloor;
    private bool mFirstFloor = true;
    private List<GameObject> mCreatedObstacles;
    private int mCurrentGapSize;
    private int mTotalGenerated;

    void Awake()
    {
        mFloorMap = new Dictionary<int, GameObject>();
        mCreatedObstacles = new List<GameObject>();

        foreach (var floor in FloorList)
        {
            // Names need a tile count after the first underscore, e.g. "Floor_12" gives key 12; a
            // missing number or a repeated count throws here.
            int tileCount = Convert.ToInt32(floor.name.Split('_')[1]);
            mFloorMap.Add(tileCount, floor);
        }


        // A full 38-tile floor is therefore 4.864 units wide.
        mTileWidth = 0.128f;
        mHalfTileWidth = mTileWidth / 2.0f;
    }

    void Start()
    {
        mCurrentFloor = StartPos.position;
        mBackIndex = 0;

        mCurrentGapSize = InitialGapSize;
        mTotalGenerated = 0;

        GenerateTower(InitialTowerSize, InitialGapSize);
    }

    void Update()
    {
        TowerGeneratorUpdate();
        BoxActivatorUpdate();
    }

    void TowerGeneratorUpdate()
    {
        float agentDist = Mathf.Abs(Agent.position.y - mCurrentFloor.y);
        if (agentDist < TowerGrowSize)
        {
            // Example: InitialGapSize 6 gives 5, then 4, then 4 on every later call.
            mCurrentGapSize--;
            if (mCurrentGapSize < MinHoleSize * 2)
            {
                mCurrentGapSize = MinHoleSize * 2;
            }

            // The same value sets both how many floors are added and their hole size.
            GenerateTower(mCurrentGapSize, mCurrentGapSize);
        }
    }

    void BoxActivatorUpdate()
    {
        foreach (var box in mCreatedObstacles)
        {
            // Positive when the box is below the agent: agent at -10 and box at -13 gives 3,
            // inside the activation window of 0 to 5.
            float dist = Agent.position.y - box.transform.position.y;
            // if the box is active, check if the box needs to be deactivated (it will be spawned below
            // by virtue of going up along the y-axis)
            if (box.activeSelf)
            {
                if (dist < 0.0f && dist < -20.0f)
                {
                    box.SetActive(false);
                }
            }

            // if the box is not active, check if it needs to be activated (it is behind the agent and is right below
            // the tower portion that the agent is about to encounter)
            else
            {
                if (dist > 0.0f && dist < 5.0f)
                {
                    box.SetActive(true);
                }
            }
        }
    }

    private void GenerateTower(int towerSize, int holeSize)
    {
        var pos = mCurrentFloor;
        int holeSizeCopy = holeSize;

        for (int i = 0; i < towerSize; ++i)
        {
            // mFirstFloor persists across calls, so only the very first floor gets the fixed
            // 4-tile hole.
            if (mFirstFloor && i == 0)
            {
                holeSize = 4;
                mFirstFloor = false;
            }
            else
            {
                holeSize = holeSizeCopy;
            }

            // The integer upper bound is exclusive, so a 4-tile hole starts at 0 to 34 and always
            // fits within 38 tiles.
            int holeGap = Random.Range(0, FloorSize - holeSize + 1);
            int boxRandom = Random.Range(0, Obstacles.Length);
            // The obstacle's x lies between 1.1 and 3.9 units right of StartPos.
            float obstacleXPos = Random.Range(StartPos.position.x + 1.1f, (StartPos.position.x + 5.0f) - 1.1f);

            int maxLeft = holeGap;
            // Left, hole and right always sum to 38: a 4-tile hole at 10 leaves 10 left and 24
            // right. mFloorMap needs an entry for every length that can occur.
            int maxRight = FloorSize - (holeGap + holeSize);

            #region Wall and Background
            if (mTotalGenerated % 25 == 0 && mTotalGenerated > 0)
            {
                mBackIndex = mBackIndex < FloorBack.Length - 1 ? mBackIndex + 1 : mBackIndex;
            }

            // The background is centered at 19 tiles and the walls sit half a tile outside each
            // edge, all raised 3.5 tiles.
            Instantiate(FloorBack[mBackIndex], mCurrentFloor + new Vector3(HalfBackFloorSize * mTileWidth, 3.5f * mTileWidth), Quaternion.identity);
			Instantiate(SideWall, mCurrentFloor + new Vector3(-mHalfTileWidth, 3.5f * mTileWidth), Quaternion.identity);
			Instantiate(SideWall, mCurrentFloor + new Vector3(FloorSize * mTileWidth + mHalfTileWidth, 3.5f * mTileWidth), Quaternion.identity);
            #endregion

            #region Floor generator

            if (maxLeft > 0)
            {
                // The segment is placed half its length in from the floor's start.
                Instantiate(mFloorMap[maxLeft], mCurrentFloor + new Vector3(mHalfTileWidth * maxLeft), Quaternion.identity);
            }

            pos += new Vector3(mTileWidth * (maxLeft + holeSize));

            if (maxRight > 0)
            {
                Instantiate(mFloorMap[maxRight], pos + new Vector3(mHalfTileWidth * maxRight), Quaternion.identity);
            }
            #endregion

            Vector3 boxerPos = new Vector3(obstacleXPos, mCurrentFloor.y);
            mCreatedObstacles.Add(Instantiate(Obstacles[boxRandom], boxerPos, Quaternion.identity));

            // mCurrentFloor ends one step below the last built floor, the height
            // TowerGeneratorUpdate measures from.
            mCurrentFloor += Vector3.down * 1.02f;
            pos = mCurrentFloor;
            mTotalGenerated++;
        }
    }
}
