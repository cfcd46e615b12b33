/*
 * Runs a match scene as one shared instance. On Start it picks and activates a level, builds a
 * texel grid from the level's ground alpha texture for pathfinding, spawns and registers
 * pass-the-phone players and bots, and builds the pool of supply-drop items. RegisterCharacter
 * grows the player and health-HUD arrays together and gives each character its own arrow and item
 * inventories from the database. UpdatePathfinding keeps the grid in step with the terrain,
 * UpdatePlayerBlockingForPathfinding keeps it in step with character positions, and the
 * empty-space queries read it. While view-target follow mode is on, the camera focus helpers do
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using Algorithms;
using UnityStandardAssets.Utility;
using DranoDex;

[System.Serializable]
public partial class World : MonoBehaviour
{
    /// <summary>
    /// Set to the first instance in Awake. ToTextureSpace and ToWorldSpace read the level through
    /// it rather than through this.
    /// </summary>
    public static World globals;
    public static float botMoveSpeed = 5.0f;
    public static float botMaxJump = 3.1316f;

    public static float playerHeight = 1.5776f;
    public static float playerWidth = 0.97f;

    public Algorithms.PathFinderFast pathFinder;

    public int currentRound = 1;
    public int playersRemaining = 0;

    public Controller[] allPlayers = new Controller[0];
    public GameObject[] playerHealthCanvas = new GameObject[0];

    public Controller currentPlayer;
    /// <summary>
    /// -1 means no current player is chosen, and Start resets it to that value.
    /// </summary>
    public int curPlayerIndex = -1;

    public Controller playerPrefab;
    public Controller playerPrefabNetworked;
    public Controller botPrefab;
    public GameObject playerHealthPrefab;
    public HUDController hud;
    public Camera cam;
    public ProCamera2D proCam;
    public DranoDex.GlobalDatabase db;

    public int DropsRemaining;
    public GameLevel[] levels;
    public GameLevel level;
    public DropBox supplyBox;
    public GameObject portalEffect;
    public GameObject boxAppearEffect;

    public UIItem[] drops;
    public List<DropBox> activeDrops;
    public int dropCount = 0;

    private Transform ViewTarget;
    public bool followViewTarget = false;

    /// <summary>
    /// Indexed [x, y] in texels of the level's ground alpha texture and padded up to powers of two.
    /// 1 marks empty space, including padding. 0 marks ground or a cell blocked around a character.
    /// </summary>
    public byte[,] grid;

    public float maxDistance = 200.0f;

    /// <summary>
    /// Character footprint in texels, halved with integer division when blockers are marked, so a
    /// width of 1 adds nothing beyond the 5-texel margin.
    /// </summary>
    public int characterWidth = 1;
    public int characterHeight = 2;

    void Awake()
    {
        // A second World destroys its own GameObject, so globals keeps only the first instance.
        if (globals == null)
        {
            globals = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void RegisterCharacter(Controller character)
    {
        // The new character's index is the old length, so allPlayers[i] and playerHealthCanvas[i]
        // always belong to the same character, in registration order.
        Controller[] newPlayerList = new Controller[allPlayers.Length + 1];
        for (int i = 0; i < allPlayers.Length; i++)
        {
            newPlayerList[i] = allPlayers[i];
            // Only existing entries are updated and index 0 becomes host; the character added in
            // this call keeps whatever gameHost value it already had.
            newPlayerList[i].gameHost = (i == 0);
        }
        newPlayerList[allPlayers.Length] = character;
        character.SetPlayerIndex(allPlayers.Length);
        allPlayers = newPlayerList;

        GameObject[] newHealthHud = new GameObject[playerHealthCanvas.Length + 1];
        for (int i = 0; i < playerHealthCanvas.Length; i++)
        {
            newHealthHud[i] = playerHealthCanvas[i];
        }

        GameObject newHealthInstance = Instantiate(playerHealthPrefab);
        newHealthHud[playerHealthCanvas.Length] = newHealthInstance;

        playerHealthCanvas = newHealthHud;

        FollowTarget tar = newHealthInstance.GetComponent<FollowTarget>();
        UpdateHealth health = newHealthInstance.GetComponent<UpdateHealth>();
        tar.target = character.transform;
        health.character = character;

        UpdateShield shield = newHealthInstance.GetComponent<UpdateShield>();
        shield.character = character;

        // One ArrowInfo per database arrow, in database order, so arrow indices line up with
        // db.arrows.data.
        character.myArrows = new ArrowInfo[db.arrows.data.Length];
        for (int i = 0; i < character.myArrows.Length; i++)
        {
            character.myArrows[i] = new ArrowInfo(db.arrows.data[i]);
        }

        // One extra slot at the end holds a non-consumable "None" item with zero count, so item
        // indices run from 0 to db.items.data.Length inclusive.
        character.myItems = new ItemInfo[db.items.data.Length + 1];
        for (int i = 0; i < db.items.data.Length; i++)
        {
            character.myItems[i] = new ItemInfo(db.items.data[i]);
        }
        ItemInfo none = new ItemInfo();
        none.Name = "None";
        none.Consumable = false;
        none.MaxCount = 0;
        none.Count = 0;
        none.Icon = "Icons/Items/NoItem";
        character.myItems[db.items.data.Length] = none;

        // Lives and inventories are filled before SetFirstValidArrow and RegisterComplete, which
        // are called last.
        character.livesRemaining = db.rules.data.numberOfLives;
        character.SetFirstValidArrow();
        character.RegisterComplete();
    }

    public bool IsEmptySpace(int x, int y)
    {
        // The 0..1 ranges test only the texel (x, y) itself.
        return RectInEmptySpace(x, y, 0, 1, 0, 1);
    }

    private bool IsStrictEmtpySpace(int x, int y)
    {
        // Anything outside the grid counts as empty, so queries past the level edges never index
        // out of range. Inside the grid, a cell is empty when it holds 1.
        if (x < 0 || y < 0)
        {
            return true;
        }

        if (x > grid.GetUpperBound(0) || y > grid.GetUpperBound(1))
        {
            return true;
        }

        return grid[x, y] > 0;
    }

    public bool RectInEmptySpace(int x, int y, int minw, int maxw, int minh, int maxh)
    {
        // Checks every offset with minw <= i < maxw and minh <= j < maxh and stops at the first
        // filled texel. (x, y) itself must also be empty, even when the ranges skip it, so empty
        // ranges reduce the test to (x, y) alone.
        for (int i = minw; i < maxw; ++i)
        {
            for (int j = minh; j < maxh; ++j)
            {
                if (!IsStrictEmtpySpace(x + i, y + j))
                {
                    return false;
                }
            }
        }
        return IsStrictEmtpySpace(x, y);
    }

    public Vector3 EnsurePointInEmptySpace(Vector3 p, float minW = 0f, float maxW = 0f, float minH = 0f, float maxH = 0f)
    {
        // Returns the world position nearest to p whose texel and surrounding rectangle are empty;
        // if no candidate is found, p comes back unchanged. A found point lies on a texel's
        // lower-left corner with z = 0.
        Vector3 ret = p;

        Vector2i tP = globals.ToTextureSpace(ret);

        List<Vector3> points = new List<Vector3>();
        // Sizes convert to texel counts by truncation toward zero. With texelWidth 0.1, minW -0.5
        // and maxW 0.5 give columns -5 through 4 around each candidate.
        int wA = (int)(minW / level.texelWidth);
        int wB = (int)(maxW / level.texelWidth);
        int hA = (int)(minH / level.texelHeight);
        int hB = (int)(maxH / level.texelHeight);

        // The four sign combinations cover a 39-by-39 texel square centred on tP. Zero offsets add
        // some candidates more than once, which does not change the nearest result.
        for (int i = 0; i < 20; ++i)
        {
            for (int j = 0; j < 20; ++j)
            {
                if (RectInEmptySpace(tP.x + i, tP.y + j, wA, wB, hA, hB))
                {
                    points.Add(ToWorldSpace(new Vector2i(tP.x + i, tP.y + j)));
                }
                if (RectInEmptySpace(tP.x + i, tP.y - j, wA, wB, hA, hB))
                {
                    points.Add(ToWorldSpace(new Vector2i(tP.x + i, tP.y - j)));
                }
                if (RectInEmptySpace(tP.x - i, tP.y + j, wA, wB, hA, hB))
                {
                    points.Add(ToWorldSpace(new Vector2i(tP.x - i, tP.y + j)));
                }
                if (RectInEmptySpace(tP.x - i, tP.y - j, wA, wB, hA, hB))
                {
                    points.Add(ToWorldSpace(new Vector2i(tP.x - i, tP.y - j)));
                }
            }
        }

        if (points.Count > 0)
        {
            float minDist = Vector3.Distance(ret, points[0]);
            Vector3 minVec = points[0];
            // Only a strictly smaller distance replaces the best, so ties go to the earliest added
            // candidate.
            for (int i = 0; i < points.Count; i++)
            {
                float tDist = Vector3.Distance(ret, points[i]);
                if (tDist < minDist)
                {
                    minDist = tDist;
                    minVec = points[i];
                }
            }

            ret = minVec;
        }

        return ret;
    }

    private Algorithms.PathFinderFast CreatePathfinder(GameLevel lvl)
    {
        // Also stores the grid and pathfinder in their fields, and Start assigns the returned
        // value to pathFinder again.
        uint width = (uint)lvl.ground.AlphaTex.width;
        uint height = (uint)lvl.ground.AlphaTex.height;

        // Each dimension is rounded up on its own. A 1000-by-600 texture gives a 1024-by-1024
        // grid, and the extra columns and rows hold 1 (empty).
        if (!IsPowerOfTwo(width))
        {
            width = ToNextNearestPowerOfTwo(width);
        }

        if (!IsPowerOfTwo(height))
        {
            height = ToNextNearestPowerOfTwo(height);
        }

        grid = new byte[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (i < 0 || i >= lvl.ground.AlphaTex.width ||
                    j < 0 || j >= lvl.ground.AlphaTex.height)
                {
                    grid[i, j] = 1;
                    continue;
                }

                // Alpha above 0.1 marks ground as 0. GetPixel needs the texture to be readable
                // from script.
                grid[i, j] = (lvl.ground.AlphaTex.GetPixel(i, j).a > 0.1f ? (byte)0 : (byte)1);
            }
        }

        pathFinder = new Algorithms.PathFinderFast(grid);
        // The searcher's limit is quadrupled after construction.
        pathFinder.SearchLimit = pathFinder.SearchLimit * 4;

        return pathFinder;
    }

    public Vector2i ToTextureSpace(Vector3 p)
    {
        // Truncation toward zero means points up to one texel left of or below boundsMin also map
        // to 0. For example, boundsMin.x -10, texelWidth 0.05 and p.x -9.97 give 0.6, which
        // becomes texel 0.
        return new Vector2i((int)((p.x - globals.level.boundsMin.position.x) / globals.level.texelWidth),
                            (int)((p.y - globals.level.boundsMin.position.y) / globals.level.texelHeight));
    }

    public Vector3 ToWorldSpace(Vector2i t)
    {
        // Returns the texel's lower-left corner with z = 0. For boundsMin.x -10, texel 0 maps back
        // to x = -10.
        return new Vector3(t.x * globals.level.texelWidth + globals.level.boundsMin.position.x,
                           t.y * globals.level.texelHeight + globals.level.boundsMin.position.y);
    }

    public void UpdatePathfinding(Vector2i min, Vector2i max)
    {
        // Re-reads ground alpha into the grid over [min, max) widened by 5 texels on every side,
        // which also wipes any character blockers there. Columns or rows past the grid end are
        // clamped onto the last one, so that edge cell is rewritten repeatedly. Negative ones are
        // skipped.
        for (int i = min.x - 5; i < max.x + 5; i++)
        {
            for (int j = min.y - 5; j < max.y + 5; j++)
            {
                int gX = i;
                int gY = j;

                if (gX > grid.GetUpperBound(0))
                {
                    gX = grid.GetUpperBound(0);
                }

                if (gY > grid.GetUpperBound(1))
                {
                    gY = grid.GetUpperBound(1);
                }

                if (gX < 0 || gY < 0)
                {
                    continue;
                }

                // Padding cells outside the texture go back to empty, matching CreatePathfinder.
                if (gX >= level.ground.AlphaTex.width ||
                    gY >= level.ground.AlphaTex.height)
                {
                    grid[gX, gY] = 1;
                    continue;
                }

                // Texels with alpha above 0.1 count as solid, as in the initial build.
                grid[gX, gY] = (level.ground.AlphaTex.GetPixel(gX, gY).a > 0.1f ? (byte)0 : (byte)1);
            }
        }
    }

    public void UpdatePathfinding(Vector3 stampPosition, Vector2 bounds)
    {
        // bounds holds half-extents around stampPosition. With half-size 1 and texelWidth 0.1,
        // about 20 texels per axis are refreshed, plus the margin.
        Vector3 worldMin = new Vector3(stampPosition.x - bounds.x, stampPosition.y - bounds.y, stampPosition.z);
        Vector3 worldMax = new Vector3(stampPosition.x + bounds.x, stampPosition.y + bounds.y, stampPosition.z);
        Vector2i tMin = ToTextureSpace(worldMin);
        Vector2i tMax = ToTextureSpace(worldMax);
        UpdatePathfinding(tMin, tMax);
    }

    public void UpdatePlayerBlockingForPathfinding()
    {
        // The first call records current positions so the restore pass has somewhere to clear. The
        // array length is fixed by the player count at that moment.
        if (allPlayerLastPathfindingPositions == null)
        {
            allPlayerLastPathfindingPositions = new Vector3[allPlayers.Length];
            for (int i = 0; i < allPlayers.Length; i++)
            {
                allPlayerLastPathfindingPositions[i] = allPlayers[i].transform.position;
            }
        }

        // Terrain is restored around every recorded position before any blocker is marked, so one
        // character's restore cannot erase another's fresh blocker within the same call.
        for (int i = 0; i < allPlayers.Length; i++)
        {
            Vector3 pos = allPlayerLastPathfindingPositions[i];
            Vector2i posT = ToTextureSpace(pos);
            Vector2i minT = new Vector2i(posT.x - (characterWidth / 2), posT.y - (characterHeight / 2));
            Vector2i maxT = new Vector2i(posT.x + (characterWidth / 2), posT.y + (characterHeight / 2));

            UpdatePathfinding(minT, maxT);
        }

        for (int i = 0; i < allPlayers.Length; i++)
        {
            // currentPlayer gets no blocker, and its recorded position is not updated.
            if (allPlayers[i] == currentPlayer)
            {
                continue;
            }

            Vector3 pos = allPlayers[i].transform.position;
            Vector2i posT = ToTextureSpace(pos);
            allPlayerLastPathfindingPositions[i] = pos;
            Vector2i minT = new Vector2i(posT.x - (characterWidth / 2), posT.y - (characterHeight / 2));
            Vector2i maxT = new Vector2i(posT.x + (characterWidth / 2), posT.y + (characterHeight / 2));

            // With characterWidth 1 and characterHeight 2, the half sizes are 0 and 1. x runs from
            // posT.x-5 to posT.x+4 and y from posT.y-6 to posT.y+5, a 10-by-12 block. Out-of-grid
            // cells are skipped rather than clamped.
            for (int x = minT.x - 5; x < maxT.x + 5; x++)
            {
                for (int y = minT.y - 5; y < maxT.y + 5; y++)
                {
                    int gX = x;
                    int gY = y;

                    if (gX > grid.GetUpperBound(0))
                    {
                        continue;
                    }

                    if (gY > grid.GetUpperBound(1))
                    {
                        continue;
                    }

                    if (gX < 0 || gY < 0)
                    {
                        continue;
                    }

                    grid[gX, gY] = 0;
                }
            }
        }
    }

    private bool IsPowerOfTwo(uint x)
    {
        // Also returns true for 0, since 0 & uint.MaxValue is 0.
        return (x & (x - 1)) == 0;
    }

    private uint ToNextNearestPowerOfTwo(uint x)
    {
        if (x < 0)
        {
            return 0;
        }
        // Subtracting one, then copying the highest set bit into every lower bit, gives one less
        // than a power of two. For example, 1000 becomes 999, then 1023, and the result is 1024.
        --x;
        x |= (x >> 1);
        x |= (x >> 2);
        x |= (x >> 4);
        x |= (x >> 8);
        x |= (x >> 16);
        return (x + 1);
    }

    public void StartFollowingViewTarget()
    {
        // Finds PC2DPanTarget once and caches it. If the object is missing, follow mode stays off
        // and nothing changes.
        if (ViewTarget == null)
        {
            GameObject target = GameObject.Find("PC2DPanTarget");
            if (target)
            {
                this.ViewTarget = target.transform;
            }
        }

        if (ViewTarget)
        {
            followViewTarget = true;
            globals.proCam.RemoveAllCameraTargets();
            globals.proCam.AddCameraTarget(ViewTarget, 1f, 1f, 0f);
        }
    }

    public void StopFollowingViewTarget()
    {
        if (followViewTarget)
        {
            // The flag is cleared first because FocusCamera returns early while follow mode is on.
            followViewTarget = false;
            FocusCamera(globals.currentPlayer.transform);
        }
    }

    public void FocusCamera(Transform t, float seconds)
    {
        if (!followViewTarget)
        {
            StartCoroutine(FocusCameraCoroutine(t, seconds));
        }
    }

    IEnumerator FocusCameraCoroutine(Transform t, float seconds)
    {
        globals.FocusCamera(t);
        yield return new WaitForSeconds(seconds);
        // Follow mode is checked again after the wait, so switching to the view target during the
        // delay is not overridden.
        if (!followViewTarget)
        {
            globals.FocusCamera(globals.currentPlayer.transform);
        }
    }

    public void FocusCameraFast(Transform t, float seconds)
    {
        if (!followViewTarget)
        {
            StartCoroutine(FocusCameraFastCoroutine(t, seconds));
        }
    }

    IEnumerator FocusCameraFastCoroutine(Transform t, float seconds)
    {
        globals.FocusCameraFast(t);
        yield return new WaitForSeconds(seconds);
        if (!followViewTarget)
        {
            globals.FocusCamera(globals.currentPlayer.transform);
        }
    }

    public void FocusCamera(Transform t)
    {
        if (followViewTarget)
        {
            return;
        }

        proCam.RemoveAllCameraTargets();
        proCam.AddCameraTarget(t, 1f, 1f, 0f);
    }

    public void FocusCameraFast(Transform t)
    {
        if (followViewTarget)
        {
            return;
        }

        proCam.RemoveAllCameraTargets();
        proCam.AddCameraTarget(t, 1f, 1f, 0f);
        // Same as FocusCamera, then steps the camera manually with Move(.5f).
        globals.proCam.Move(.5f);
    }


    public void AddCameraFocus(Transform t)
    {
        if (followViewTarget)
        {
            return;
        }

        // Adds t without removing existing targets, so several transforms can be framed together.
        // ClearCameraFocus removes them all.
        proCam.AddCameraTarget(t, 1f, 1f, 0f);
    }

    public void ClearCameraFocus()
    {
        if (followViewTarget)
        {
            return;
        }

        proCam.RemoveAllCameraTargets();
    }

    void Start()
    {
        cam = Camera.main;
        proCam = cam.GetComponent<ProCamera2D>();

        curPlayerIndex = -1;

        // A rules level below 1 picks at random from 1 to 4, because Random.Range with int bounds
        // excludes 5. A level above levels.Length is clamped, and the 1-based number then indexes
        // levels.
        int lvl = db.rules.data.level;
        if (lvl < 1)
        {
            lvl = Random.Range(1, 5);
        }
        if (lvl > levels.Length)
        {
            lvl = levels.Length;
        }

        level = levels[lvl - 1];

        foreach (GameLevel go in levels)
        {
            go.gameObject.SetActive(false);
        }
        level.gameObject.SetActive(true);

        if (level.Skybox)
        {
            RenderSettings.skybox = level.Skybox;
        }

        // Only the left, bottom and right boundaries come from the level; the top stays as
        // configured on the camera.
        ProCamera2DNumericBoundaries bounds = proCam.GetComponent<ProCamera2DNumericBoundaries>();
        if (bounds)
        {
            bounds.LeftBoundary = level.camBoundsMin.position.x;
            bounds.BottomBoundary = level.camBoundsMin.position.y;
            bounds.RightBoundary = level.camBoundsMax.position.x;
        }

        // Runs after level is set, since the grid size and texture reads depend on it.
        pathFinder = CreatePathfinder(level);

        // Characters are spawned here only in pass-the-phone mode. Both loops append, so bots
        // follow players in allPlayers, and players get their outfit after registering while bots
        // get theirs before.
        if (db.rules.data.playType == DranoDex.PlayType.PASS_THE_PHONE_MULTIPLAYER)
        {
            if (db.rules.data.numberOfPlayers < 1)
            {
                db.rules.data.numberOfPlayers = 1;
            }

            for (int i = 0; i < db.rules.data.numberOfPlayers; i++)
            {
                Controller character = GameObject.Instantiate<Controller>(playerPrefab);
                Controller controller = character.GetComponent<Controller>();
                RegisterCharacter(controller);

                if (db.rules.data.players.Length > i)
                {
                    CharacterOutfitManager outfit = allPlayers[i].GetComponent<CharacterOutfitManager>();
                    outfit.SetOutfit(db.rules.data.players[i]);
                    character.name = outfit.name;
                    controller.teamName = db.rules.data.players[i].teamName;
                }

            }

            for (int i = 0; i < db.rules.data.numberOfBots; i++)
            {
                Controller character = GameObject.Instantiate<Controller>(botPrefab);
                Controller controller = character.GetComponent<Controller>();
                controller.isBot = true;

                if (db.rules.data.bots.Length > i)
                {
                    CharacterOutfitManager outfit = controller.GetComponent<CharacterOutfitManager>();
                    outfit.SetOutfit(db.rules.data.bots[i]);
                    character.name = controller.name;
                    controller.teamName = db.rules.data.bots[i].teamName;
                    BotInput ins = controller.gameObject.GetComponent<BotInput>();
                    if (ins)
                    {
                        // Behaviour comes from botBehaviors at the bot's own index, so that array
                        // needs an entry for every configured bot.
                        ins.brain = db.rules.data.botBehaviors[i];
                    }
                }

                RegisterCharacter(controller);
            }
        }

        // The first pass counts unlocked supply-drop arrows and items so drops is sized exactly.
        // The second fills it with arrows first, then items, and both passes must use the same
        // condition or dropIndex overruns or leaves gaps.
        dropCount = 0;
        for (int i = 0; i < db.arrows.data.Length; i++)
        {
            if (db.arrows.data[i].CanBeFoundInSupplyDrops && !db.arrows.data[i].Locked)
            {
                dropCount++;
            }
        }

        for (int i = 0; i < db.items.data.Length; i++)
        {
            if (db.items.data[i].CanBeFoundInSupplyDrops && !db.items.data[i].Locked)
            {
                dropCount++;
            }
        }

        drops = new UIItem[dropCount];
        int dropIndex = 0;
        for (int i = 0; i < db.arrows.data.Length; i++)
        {
            if (db.arrows.data[i].CanBeFoundInSupplyDrops && !db.arrows.data[i].Locked)
            {
                drops[dropIndex++] = db.arrows.data[i];
            }
        }
        for (int i = 0; i < db.items.data.Length; i++)
        {
            if (db.items.data[i].CanBeFoundInSupplyDrops && !db.items.data[i].Locked)
            {
                drops[dropIndex++] = db.items.data[i];
            }
        }

        // Only the first registered player starts the spawn sequence, and the call is skipped when
        // there are no players.
        if (db.rules.data.playType == PlayType.PASS_THE_PHONE_MULTIPLAYER && allPlayers.Length > 0)
        {
            allPlayers[0].StartPlayerSpawnSequece();
        }
    }
}
