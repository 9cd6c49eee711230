/*
 * Builds a walkability grid over a Recast navmesh and saves it as a byte file. Load reads the
 * graph from mAsset and places one marker per unit cell across the graph's forced bounds, then
 * restores saved marker states. Build moves mMan to each cell centre in turn and asks the Seeker
 * for a path to mPoint. Each path callback marks its cell and starts the next request, so only one
 * search is in flight at a time. Load must run before Build or Save, because both rely on mBoxAy
 * and the grid size it sets.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;
using Pathfinding;
using UnityEngine.UI;

public class BuildAStartMap : MonoBehaviourEx
{
    private string mSavePath = "/00.Temporary/TestAStartMap/Data/";
    private string mSaveName = "MapObstacle_1999.data";

    private int mMaxW;
    private int mMaxH;
    private int mNowW;
    private int mNowH;

    private AstarPath mAstarPath;
    private Seeker mSeeker;

    public TextAsset mAsset;
    public GameObject mMan;
    public GameObject mPoint;
    public GameObject mBox;

    public GameObject[,] mBoxAy;

    /// <summary>
    /// Creates a child object carrying AstarPath when mAstarPath is unset, and adds a Seeker to
    /// mMan so that path requests start from wherever the man stands.
    /// </summary>
    void Awake()
    {
        if (!this.mAstarPath)
        {
            GameObject go = new GameObject("A*");
            go.transform.SetParent(this.transform);
            this.mAstarPath = CommonTool.AddMissingComponent<AstarPath>(go);
        }

        if (!this.mSeeker)
        {
            this.mSeeker = CommonTool.AddMissingComponent<Seeker>(this.mMan);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "Load"))
        {
            LoadAStarPath();
        }

        if (GUI.Button(new Rect(0, 100, 100, 100), "Build"))
        {
            BuildMap();
        }

        if (GUI.Button(new Rect(0, 200, 100, 100), "Save"))
        {
            SaveMap();
        }
    }

    private void LoadAStarPath()
    {
        if (mAsset == null)
        {
            return;
        }
        AstarPath.active.astarData.DeserializeGraphs(mAsset.bytes);

        RecastGraph rg = this.mAstarPath.graphs[0] as RecastGraph;

        // Bounds are truncated to whole cells, so a size of 10.7 by 6.2 gives a 10 by 6 grid;
        // mBoxAy is indexed as [row along z, column along x].
        this.mMaxW = (int)rg.forcedBoundsSize.x;
        this.mMaxH = (int)rg.forcedBoundsSize.z;

        this.mBoxAy = new GameObject[this.mMaxH, this.mMaxW];
        for (int i = 0; i < this.mMaxH; i++)
        {
            for (int j = 0; j < this.mMaxW; j++)
            {
                this.mBoxAy[i, j] = GameObject.Instantiate(this.mPoint) as GameObject;
                // Each marker sits at its cell centre, so row i=2, column j=3 is placed at (3.5,
                // 0, 2.5).
                this.mBoxAy[i, j].transform.position = new Vector3(j + 0.5f, 0f, i + 0.5f);
                this.mBoxAy[i, j].transform.SetParent(this.mBox.transform);
            }
        }

        // Saved states are applied only after every marker exists, because LoadMap indexes mBoxAy
        // directly.
        LoadMap();
    }

    private void LoadMap()
    {
        string path = Application.dataPath + this.mSavePath + this.mSaveName;

        if (!File.Exists(path))
        {
            return;
        }

        byte[] data = System.IO.File.ReadAllBytes(path);

        int w = BitConverter.ToInt32(data, 0);
        int h = BitConverter.ToInt32(data, 4);
        int nw = BitConverter.ToInt32(data, 8);
        int nh = BitConverter.ToInt32(data, 12);

        float total = this.mMaxW * this.mMaxH;

        byte[] buffer = new byte[this.mMaxW * this.mMaxH];

        // The copy length comes from the loaded graph's grid size, so the file must hold at least
        // 16 + width*height bytes.
        Array.Copy(data, 16, buffer, 0, buffer.Length);

        for (int i = 0; i < this.mMaxH; i++)
        {
            for (int j = 0; j < this.mMaxW; j++)
            {
                // A byte value of 1 shows the marker; any other value hides it.
                this.mBoxAy[i, j].SetActive(buffer[i * this.mMaxW + j] == 1);
            }
        }
    }

    private void BuildMap()
    {
        // Starts the scan at row 0, column 0; the callback chain advances it from there.
        this.mNowW = 0;
        this.mNowH = 0;
        CheckPoint();
    }

    private void CheckPoint()
    {
        this.mMan.transform.position = new Vector3(this.mNowW + 0.5f, 0f, this.mNowH + 0.5f);
        // The callback runs when the search finishes and calls CheckPoint again itself, so cells
        // are tested strictly one after another.
        this.mSeeker.StartPath(this.mMan.transform.position, this.mPoint.transform.position, SearchPathCallback);
    }

    private void SearchPathCallback(Pathfinding.Path path)
    {
        bool bOb = false;

        // A cell counts as an obstacle when no path comes back, or when isInDistance rejects the
        // path's last point against mPoint at 2.0f.
        if (path.vectorPath.Count != 0)
        {
            Vector3 endpath = path.vectorPath[path.vectorPath.Count - 1];
            if (!GFunction.isInDistance(this.mPoint.transform.position, endpath, 2.0f))
            {
                bOb = true;
            }
        }
        else
        {
            bOb = true;
        }

        // An active marker records an obstacle cell.
        this.mBoxAy[this.mNowH, this.mNowW].SetActive(bOb);

        // Steps along a row; after the last column it wraps to column 0 of the next row, and once
        // mNowH reaches mMaxH the scan stops without another request.
        if (++this.mNowW == this.mMaxW)
        {
            this.mNowW = 0;
            this.mNowH++;
        }

        if (this.mNowH == this.mMaxH)
        {
            return;
        }
        CheckPoint();
    }

    private void SaveMap()
    {
        if (this.mBoxAy == null)
        {
            return;
        }

        int w = this.mMaxW;
        int h = this.mMaxH;
        int nw = 0;
        int nh = 0;

        float total = this.mMaxW * this.mMaxH;

        // Layout is width, height and two zero Int32 fields, then one byte per cell in row-major
        // order; a 4 by 3 grid gives 28 bytes, and row 1, column 2 lands at 16 + 1*4 + 2 = 22.
        byte[] bytes = new byte[w * h + 16];

        Array.Copy(BitConverter.GetBytes(w), 0, bytes, 0, 4);
        Array.Copy(BitConverter.GetBytes(h), 0, bytes, 4, 4);
        Array.Copy(BitConverter.GetBytes(nw), 0, bytes, 8, 4);
        Array.Copy(BitConverter.GetBytes(nh), 0, bytes, 12, 4);

        for (int i = 0; i < this.mMaxH; i++)
        {
            for (int j = 0; j < this.mMaxW; j++)
            {
                // Stores 1 for an active marker and 0 otherwise, which matches what LoadMap reads
                // back.
                bytes[i * this.mMaxW + j + 16] = (byte)(this.mBoxAy[i, j].activeSelf ? 1 : 0);
            }
        }

        string path = Application.dataPath + this.mSavePath + this.mSaveName;
        System.IO.File.WriteAllBytes(path, bytes);
    }
}
