/*
 * Drives a computer-controlled player on its turn by picking a task and running one update for it
 * each frame. Update runs TurnStart once when the turn begins, and each frame it dispatches on
 * task. The ENGAGE task picks the nearest eligible opponent and scores the arrows in stock. It
 * then searches shot speeds for a ballistic arc whose simulated flight reaches the target, and
 * fires after a cooldown; otherwise it charts a grid path and walks it. The RESUPPLY task ranks
 * drop boxes and paths toward the best reachable one. ChartCourse fills currentCourse and resets
 * currentCourseIdx and timer, which ProceedOnCourse then consumes; Start must fill the score
 * tables before any weapon choice or drop scoring.
 */
using System.Collections.Generic;
using UnityEngine;
using DranoDex;

public partial class BotInput : MonoBehaviour {

    /// <summary>
    /// Supplies the task tendencies, the shot accuracy and the special weapon name; Start creates a
    /// default BotBehavior when none is assigned.
    /// </summary>
    public BotBehavior brain;
    /// <summary>
    /// Selects which update routine Update runs each frame; SATISFIED makes the next frame call
    /// DecideNewTask.
    /// </summary>
    public CurrentBotTask task;

     /// <summary>
     /// The Controller on this GameObject, fetched in Start; every move, aim and shot goes through
     /// its fields.
     /// </summary>
     Controller botController;
     /// <summary>
     /// Camera.main, read only by PointOnScreen.
     /// </summary>
     Camera cam;

    public float baselineAggression = 1;
    public float baselineSupply = 1;
    public float baselineRetreat = 1;
    public float viewRange = 100f;
    /// <summary>
    /// Known opponents; FindSafePlace skips entries with lostTarget set and measures from their
    /// lastPosition.
    /// </summary>
    public List<TargetInfo> Targets = new List<TargetInfo>();
    public List<TargetInfo> Drops = new List<TargetInfo>();

    /// <summary>
    /// Overwritten on every ChartCourse call with World.botMaxJump divided by the texel height and
    /// rounded up; for example, 3 / 0.5 gives 6 texels.
    /// </summary>
    public short maxCharacterJumpHeight = 4;
    /// <summary>
    /// Top launch speed; CalculateShootingSolution tries each tenth of it, 10, 20 … 100 with the
    /// default.
    /// </summary>
    public float maxShotSpeed = 100f;
    /// <summary>
    /// A simulated arc that strikes terrain within this distance of the target still counts as a
    /// hit, provided the impact point is farther than MinSafeDistance from the bot.
    /// </summary>
    float AcceptibleMissDist = 1.5f;
    /// <summary>
    /// Also makes DetermineBestTarget ignore opponents standing closer than this.
    /// </summary>
    float MinSafeDistance = 3.5f;

    /// <summary>
    /// Random goal used by ExploreLocationUpdate; searchLocationValid marks whether one has been
    /// picked.
    /// </summary>
    Vector2 searchLocation = new Vector2();
    bool searchLocationValid;
    /// <summary>
    /// When set, GravCast tests each step against the pathfinder's solid cells from the first
    /// segment onward; otherwise it uses Physics2D linecasts and skips the first two segments.
    /// </summary>
    public bool useGridCast = true;

    public bool newTargetFound; //"Target" being either opponent or anything the bot is actively looking to destroy
    public bool newSupplyFound; //items, supply boxes, etc
    TargetInfo currentTarget;
    /// <summary>
    /// Shot cooldown in seconds. While it is positive, a ready shot only counts it down; once it is
    /// at or below zero the bot fires and resets it to ShotDelay. The initial -1 lets the first
    /// valid solution fire at once.
    /// </summary>
    public float lastShotTime = -1;
    public float ShotDelay = 3;
    /// <summary>
    /// Index of the segment start in currentCourse that the bot is walking from; timer holds the
    /// seconds spent on that segment. ChartCourse resets both.
    /// </summary>
    int currentCourseIdx;
    float timer;
    /// <summary>
    /// Twice Physics2D gravity on y, so it is negative for downward gravity; GravCast adds it as
    /// acceleration, and the arc solver receives it negated.
    /// </summary>
    float gravity;
    /// <summary>
    /// GravCast simulates at most MaxSegments steps, each about SegmentLength long at launch speed,
    /// so the defaults cover roughly 600 units of flight.
    /// </summary>
    public int MaxSegments = 200;
    public float SegmentLength = 3;

    /// <summary>
    /// The IsMyTurn value from the previous frame; Update compares against it so TurnStart and
    /// TurnEnd run once per change.
    /// </summary>
    bool lastCheckMyTurn;
    /// <summary>
    /// Debug modes that replace task logic with actions aimed at the object named "BotTarget".
    /// </summary>
    public bool JustTestShooting;
    public bool JustTestPath;
    public Transform botTarget;
    bool TestShotPending;
    public bool debugGrid;

    /// <summary>
    /// Per-task scores keyed by arrow type name, where higher means more preferred.
    /// SelectBestWeapon and UpdateResupply read these with the indexer, so any arrow type that
    /// reaches them needs an entry here, or a KeyNotFoundException is thrown.
    /// </summary>
    Dictionary<string, int> BestDamageArrows = new Dictionary<string, int>();
    Dictionary<string, int> BestDiggingArrows = new Dictionary<string, int>();
    Dictionary<string, int> BestDefenseArrows = new Dictionary<string, int>();

    /// <summary>
    /// Start must finish filling the three score tables before any weapon selection or drop scoring
    /// reads them.
    /// </summary>
    void Start()
    {
        if (brain == null)
        {
            brain = new BotBehavior();
        }
        botController = GetComponent<Controller>();
        cam = Camera.main;
        // Doubling the physics gravity here makes both the simulated arcs and the solved launch
        // vectors use the stronger value.
        gravity = Physics2D.gravity.y *2;
        BestDamageArrows["Standard Arrow"] = 1;
        BestDamageArrows["PrimitiveArrow"] = 2;   /// better just used at the corner as nothing to loose
        BestDamageArrows["C4Arrow"] = 4;   /// better with the first C4 arrow, detonate the remaining arrows.
        BestDamageArrows["KOArrow"] = 1;   /// better an arrow with no range or use it count
        BestDamageArrows["Cupid's Arrow"] = 0;
        BestDamageArrows["ExplosiveArrow"] = 5;    /// it better choose the one with less count use
        BestDamageArrows["LandmineArrow"] = 1;
        BestDamageArrows["Miner'sArrow"] = 1;    /// Not with the distance
        BestDamageArrows["Molitov's Arrow"] = 5;
        BestDamageArrows["NukeArrow"] = 6;
        BestDamageArrows["TeleportArrow"] = 0;
        BestDamageArrows["PotionArrow"] = 3;
        BestDamageArrows["PuppetMasterArrow"] = 0;
        BestDamageArrows["IceArrow"] = 6;
        BestDamageArrows["PhantomArrow"] = 6; /// random
        BestDamageArrows["SmokeArrow"] = 1;
        BestDamageArrows["BeeHiveArrow"] = 5;
        BestDamageArrows["GrenadeArrow"] = 6;

        BestDiggingArrows["Standard Arrow"] = 0;
        BestDiggingArrows["PrimitiveArrow"] = 0;
        BestDiggingArrows["C4Arrow"] = 1;    /// better with the first C4 arrow, detonate the remaining arrows.
        BestDiggingArrows["KOArrow"] = 0;
        BestDiggingArrows["Cupid's Arrow"] = 0;
        BestDiggingArrows["ExplosiveArrow"] = 2;  /// it better choose the one with less count use
        BestDiggingArrows["LandmineArrow"] = 0;
        BestDiggingArrows["Miner'sArrow"] = 4;
        BestDiggingArrows["Molitov's Arrow"] = 0;
        BestDiggingArrows["NukeArrow"] = 3;
        BestDiggingArrows["TeleportArrow"] = 0;
        BestDiggingArrows["PotionArrow"] = 0;
        BestDiggingArrows["PuppetMasterArrow"] = 0;
        BestDiggingArrows["IceArrow"] = 0;  /// better it uses close to opponent
        BestDiggingArrows["PhantomArrow"] = 0; /// random
        BestDiggingArrows["SmokeArrow"] = 0;
        BestDiggingArrows["BeeHiveArrow"] = 0;
        BestDiggingArrows["GrenadeArrow"] = 3;

        BestDefenseArrows["Standard Arrow"] = 0;
        BestDefenseArrows["PrimitiveArrow"] = 0;
        BestDefenseArrows["C4Arrow"] = 0;
        BestDefenseArrows["KOArrow"] = 0;
        BestDefenseArrows["Cupid's Arrow"] = 0;    /// as team mode, many times turn-skip
        BestDefenseArrows["ExplosiveArrow"] = 0;
        BestDefenseArrows["LandmineArrow"] = 5;
        BestDefenseArrows["Miner'sArrow"] = 3;    /// Not with the distance
        BestDefenseArrows["Molitov's Arrow"] = 4;
        BestDefenseArrows["NukeArrow"] = 0;
        BestDefenseArrows["TeleportArrow"] = 0;
        BestDefenseArrows["PotionArrow"] = 2;
        BestDefenseArrows["PuppetMasterArrow"] = 0;
        BestDefenseArrows["IceArrow"] = 0;
        BestDefenseArrows["PhantomArrow"] = 0;  /// random
        BestDefenseArrows["SmokeArrow"] = 0;
        BestDefenseArrows["BeeHiveArrow"] = 0;
        BestDefenseArrows["GrenadeArrow"] = 0;
    }
    /// <summary>
    /// Runs once on the frame the turn begins; it picks a task and marks the cached drop ranking
    /// stale, so UpdateResupply rebuilds it from the drops present now.
    /// </summary>
    public void TurnStart()
    {
        DecideNewTask();
        refreshDropChoices = true;
    }
    public void TurnEnd() {
    }
    /// <summary>
    /// Chooses between ENGAGE and RESUPPLY by a weighted random roll; any course from before is
    /// dropped first.
    /// </summary>
    public void DecideNewTask(){
        currentCourse = null;

        //Aggression is determined by how close the bot is to the opponents
        float aggressionOff = -1;
        // Finds the distance to the nearest other player; it stays -1 when there is none.
        foreach (Controller p in World.globals.allPlayers)
        {
            if (p == botController) continue;
            float dist = Vector3.Distance(p.transform.position, transform.position);
            if(dist < aggressionOff || aggressionOff < 0)
                aggressionOff = dist;
        }

        // The distance scales aggression by 10/dist clamped to 0..1: at 5 units this gives 1, at
        // 20 units 0.5, at 40 units 0.25. With no other player, 10/-1 clamps to 0.
        float AggressionWeight = baselineAggression * Mathf.Clamp(10/aggressionOff,0,1);

        int totalItems = 0;
        foreach (ArrowInfo item in botController.myArrows) totalItems += item.Count;
        // The more arrows the bot holds, the less it wants supply: 0 arrows gives the full
        // baseline, 9 arrows one tenth.
        float SupplyWeight = baselineSupply / (totalItems+1);//<< only arrow... not items.

        float SumTendencies = AggressionWeight * brain.aggressionTendency + SupplyWeight * brain.reSupplyTendency;
        // Engage wins when the roll falls below the aggression share; with an aggression term of
        // 0.5 and a supply term of 0.25, that is about two thirds of the time. If both terms are
        // 0, r is 0 and the bot picks RESUPPLY.
        float r = Random.Range(0, SumTendencies);
        if (r < AggressionWeight * brain.aggressionTendency)
        {
            task = CurrentBotTask.ENGAGE;
            return;
        }
        task = CurrentBotTask.RESUPPLY;
    }
    /// <summary>
    /// Cached ranking of drop boxes by distance per score, rebuilt only when refreshDropChoices is
    /// set, which TurnStart does each turn.
    /// </summary>
    List<TargetInfo> dropChoices = new List<TargetInfo>();
    bool refreshDropChoices = true;



    /// <summary>
    /// Tries speeds from a tenth of maxShotSpeed upward and stops after the first speed that yields
    /// an accepted arc, so the slowest workable speed wins. Only the in-range check limits which
    /// speeds are tried. The result is written to solutionVector, which stays zero when it returns
    /// false.
    /// </summary>
    bool CalculateShootingSolution(Vector3 start, Vector3 target, out Vector3 solutionVector){
        bool hitFound = false;
        solutionVector = new Vector3();

        ///Ballistic casting
        if (true)
        {
            float shotSpeed = maxShotSpeed;
            bool ignoresTerrain = false;
			// Phantom and Miner's arrows skip the terrain test, so any solved arc in range is
			// accepted for them.
			string type=botController.GetCurrentArrow().type;
			if (type == "PhantomArrow" || type == "Miner'sArrow")
				ignoresTerrain = true;
            
			shotSpeed = maxShotSpeed / 10;
            // The loop condition ends the speed search as soon as a hit is found at some speed.
            for (int i = 1; i < 11 && !hitFound; i++)
            {
                shotSpeed = (maxShotSpeed / 10) * i;

                if (InRangeForShot(start, target, shotSpeed))
                { // if the distance to the target is within range for the shot speed
                    Vector3[] shotVectors = { new Vector3(), new Vector3() };
                    Debug.DrawLine(start, target, Color.green);
                    // The solver returns how many launch vectors it wrote, so the inner loop reads
                    // only the filled slots. If both slots are accepted, slot 0 is checked last
                    // and its vector is the one kept.
                    int shotSolutions = fts.solve_ballistic_arc(start, shotSpeed, target, -gravity, out shotVectors[0], out shotVectors[1]);
                    for (int j = shotSolutions - 1; j >= 0; j--)
                    {
                        Vector3 hit = new Vector3();
                        // GravCast returns false when the flight stays clear for the whole segment
                        // budget, which counts as a clean shot.
                        if (ignoresTerrain || !GravCast(start, SegmentLength, MaxSegments, shotVectors[j], shotSpeed, out hit, false))
                        {
                            hitFound = true;
                            solutionVector = shotVectors[j];
                        }
                        else
                        {
                            // A blocked arc is still accepted if it lands within
                            // AcceptibleMissDist of the target and outside MinSafeDistance of the
                            // bot.
                            if (Vector3.Distance(hit, target) < AcceptibleMissDist && Vector3.Distance(hit, transform.position) > MinSafeDistance)
                            {
                                hitFound = true;
                                solutionVector = shotVectors[j];
                            }
                        }

                        if (hitFound)
                        {
                            GravCast(start, SegmentLength, MaxSegments, shotVectors[j], shotSpeed, out hit, true);
                        }
                    }
                }
            }
        }
        return hitFound;
    }

    /// <summary>
    /// Compares the straight-line distance to the target with the solver's range for this speed and
    /// height difference; the absolute value is taken before comparing.
    /// </summary>
    bool InRangeForShot(Vector3 start, Vector3 target, float shotSpeed)
    {   //returns true if the parabola arc is within reach of the target.
        // * note * the parabola function uses the angle to the target... we use source height, aiming height, and distance to the target only
        float range = Mathf.Abs(fts.ballistic_range(shotSpeed, -gravity, target.y - start.y));
        return (Vector3.Distance(target, start) < range);
    }
    /// <summary>
    /// Returns the nearest living opponent, skipping self, dead players, same-team players in a
    /// team game, and anyone within MinSafeDistance. Returns null when none qualify.
    /// </summary>
    TargetInfo DetermineBestTarget()
    {
        //Self note: returns the closest target
        TargetInfo t = null;
        // The start value means a player 99999 units or more away is never chosen.
        float closestDist = 99999f;

        //iterates through all the targets to find the closest one
        foreach (Controller m in World.globals.allPlayers){
            if (m == botController || m.Dead || (World.globals.db.IsTeamGame() && m.teamName == botController.teamName))
                continue;
            float d = Vector3.Distance(m.transform.position, transform.position);

            if (d < closestDist && d > MinSafeDistance)
            {
                t = new TargetInfo();
                t.gameObject = m.gameObject;
                closestDist = d;
            }
        }
        return t;
    }
    /// <summary>
    /// Returns true only when a non-empty grid path was found, leaving it in currentCourse as world
    /// points. On every other outcome, currentCourse ends up null once the method gets past the
    /// frozen check. currentCourseIdx and timer are reset even when no path is found.
    /// </summary>
    bool ChartCourse(Vector3 destination)
    {
        if (botController.curState == CharacterStates.Frozen) return false;
        currentCourseIdx = 0; //at the start of the course. May not be used in a*star
        timer = 0;

        //~~~~~this sets up the pathfinding for the bot using an entirely new system~~~~~
        Vector2i stChart = World.globals.ToTextureSpace(transform.position);
        Vector2i enChart = World.globals.ToTextureSpace(destination);
        // GetUpperBound is inclusive, so indexes equal to it are still in range; an endpoint
        // outside the grid fails before any pathfinding.
        if (stChart.x < 0 || stChart.x > World.globals.grid.GetUpperBound(0) || stChart.y < 0 || stChart.y > World.globals.grid.GetUpperBound(1) ||
            enChart.x < 0 || enChart.x > World.globals.grid.GetUpperBound(0) || enChart.y < 0 || enChart.y > World.globals.grid.GetUpperBound(1))
        {
            return false;
        }
        //making sure the start and end nodes are free
        while (stChart.y < World.globals.grid.GetUpperBound(1) && World.globals.grid[stChart.x, stChart.y] == 0) { stChart.y++; }
        while (enChart.y < World.globals.grid.GetUpperBound(1) && World.globals.grid[enChart.x, enChart.y] == 0) { enChart.y++; }

        currentCourse = null;

        // A second clamp bounds the endpoints by the ground texture size as well as by the grid.
        stChart.x = Mathf.Clamp(stChart.x, 0, World.globals.level.ground.AlphaWidth-1);
        stChart.y = Mathf.Clamp(stChart.y, 0, World.globals.level.ground.AlphaHeight-1);
        enChart.x = Mathf.Clamp(enChart.x, 0, World.globals.level.ground.AlphaWidth-1);
        enChart.y = Mathf.Clamp(enChart.y, 0, World.globals.level.ground.AlphaHeight-1);

        // The jump limit is converted from world height to texels, so the pathfinder only allows
        // climbs the bot can make.
        maxCharacterJumpHeight = (short)Mathf.Ceil(World.botMaxJump / World.globals.level.texelHeight);
        List<Vector2i> pathResult = World.globals.pathFinder.FindPath(stChart, enChart, World.globals.characterWidth, World.globals.characterHeight,maxCharacterJumpHeight);

        //geometry search results from here on...
        if (pathResult != null && pathResult.Count > 0)
        {
            currentCourse = new List<Vector3>();
            foreach (Vector2i step in pathResult)
            {
                currentCourse.Add(World.globals.ToWorldSpace(step));
            }
            // The path is reversed so that walking starts at index 0; AtCourseEnd treats the last
            // entry as the destination.
            currentCourse.Reverse();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Moves the bot along currentCourse by setting its position directly, one segment at a time.
    /// Charmed bots are not moved here, Slowed bots get 40% speed, and Wingged Boots double the
    /// speed.
    /// </summary>
    void ProceedOnCourse()
    {
        if (botController.curState == CharacterStates.Charmed) return;
        float currentSpeed;
        if (botController.curState == CharacterStates.Slowed)
            currentSpeed = World.botMoveSpeed * .4f;
        else
            currentSpeed = World.botMoveSpeed;
        ItemInfo currentItem = botController.GetCurrentItem();
        // The speed adjustments happen before the null-course check, so they cost nothing when
        // there is no course.
        if (currentItem != null && currentItem.Name == "Wingged Boots") currentSpeed *= 2;
        if (currentCourse == null) return;
        for (int i = 0; i < currentCourse.Count - 1; i++)
            Debug.DrawLine(currentCourse[i], currentCourse[i + 1], Color.green);

        if (currentCourseIdx < currentCourse.Count - 1)
        {
            timer += Time.deltaTime;
            Vector3 step = currentCourse[currentCourseIdx];
            Vector3 next = currentCourse[currentCourseIdx + 1];

            //determine where the unit heads for next
            Vector3 stepForce = next - step;

            // Climbs and drops go faster: a segment with a vertical change of 1 unit adds 2 to the
            // speed.
            currentSpeed += Mathf.Abs(Vector3.Dot(Vector3.up, stepForce)) * 2;

            //where away is bot going
            if (step.x < next.x)
            {
                botController.NetworkfacingLeft = false;
            }
            else if (next.x < step.x)
            {
                botController.NetworkfacingLeft = true;
            }

            // The fraction of the segment covered so far. At speed 5 on a segment of length 1, it
            // reaches 1 after 0.2 seconds; Vector3.Lerp clamps values above 1 to the end point.
            float lerpRatio = timer * currentSpeed / Vector3.Distance(step, next);
            botController.transform.position = Vector3.Lerp(step, next, lerpRatio);
            // When a segment is finished, the leftover time is dropped and the next segment starts
            // from zero.
            if (lerpRatio >= 1)
            {
                timer = 0f;
                currentCourseIdx++;
            }
        }
    }

    /// <summary>
    /// Scales the whole launch vector by a random factor between 1 - inaccuracy and 1 + inaccuracy,
    /// changing power but not direction; a powerAccuracy of 0.9 gives ±10%. FireBow stays set while
    /// firing, and Update returns early meanwhile.
    /// </summary>
    void TakeShot(Vector3 solutionVector)
    {
        float inaccuracy = 1.0f - brain.powerAccuracy;
        solutionVector = solutionVector * (1 + Random.Range(-inaccuracy, inaccuracy));
        botController.NetworkAttackVector = solutionVector;
        botController.NetworkAimBow = true;
        botController.NetworkFireBow = true;
    }
    /// <summary>
    /// Samples 100 random points 0 to 49 units right of and above the bot. It keeps the reachable
    /// one whose nearest known target is farthest away. If no sample is reachable, it returns the
    /// first random point, which was never tested.
    /// </summary>
    Vector3 FindSafePlace()
    {
        Vector3 botPos = transform.position;
        Vector3 candidate = new Vector3(Random.Range(0, 50) + botPos.x, Random.Range(0, 50) + botPos.y, botPos.z);
        float bestDist = -1;

        for (int i = 0; i < 100; i++)
        { //make multiple candidates and see which one is safest. can be more efficient
            Vector3 cand = new Vector3(Random.Range(0, 50) + botPos.x, Random.Range(0, 50) + botPos.y, botPos.z);

            // ChartCourse is used only as a reachability test here, so the course it builds is
            // discarded straight away.
            if (ChartCourse(cand))
            { // if it can be plotted, then do the longest dist calc
                currentCourse = null; //reset as no course should be plotted at this time.
                float closestEnemyDist = -1;
                foreach (TargetInfo t in Targets)
                {
                    if (t.lostTarget) continue;
                    float d = Vector3.Distance(t.lastPosition, cand);
                    if (d < closestEnemyDist || closestEnemyDist < 0) closestEnemyDist = d;
                }
                // When no target is tracked, closestEnemyDist stays -1, bestDist stays negative,
                // and each later reachable point replaces the last.
                if (closestEnemyDist > bestDist || bestDist < 0)
                {
                    bestDist = closestEnemyDist;
                    candidate = cand;
                }
            }
        }
        return candidate;
    }
    /// <summary>
    /// Counts the course as done within 2 units of its final point. An empty course returns false,
    /// and the caller must ensure currentCourse is not null.
    /// </summary>
    bool AtCourseEnd()
    {//returns true if the path is over or seemingly so
        
        if (currentCourse.Count < 1) return false;
        float dist = Vector3.Distance(currentCourse[currentCourse.Count-1], transform.position);
        return dist < 2;
    }
    /*------Misc Void update functions!----------------*/
    void DrawGrid()
    {
        // Draws cell outlines for the pathfinding grid every frame debugGrid is set, with a
        // diagonal for cells holding 0; this is a full pass over the grid each frame.
        for (int i = 0; i < World.globals.grid.GetUpperBound(0); i++)
        {
            for (int k = 0; k < World.globals.grid.GetUpperBound(1); k++)
            {
                Debug.DrawLine(World.globals.ToWorldSpace(new Vector2i(i, k)), World.globals.ToWorldSpace(new Vector2i(i - 1, k)), Color.black);
                Debug.DrawLine(World.globals.ToWorldSpace(new Vector2i(i, k)), World.globals.ToWorldSpace(new Vector2i(i, k - 1)), Color.black);
                Debug.DrawLine(World.globals.ToWorldSpace(new Vector2i(i - 1, k - 1)), World.globals.ToWorldSpace(new Vector2i(i - 1, k)), Color.black);
                Debug.DrawLine(World.globals.ToWorldSpace(new Vector2i(i, k - 1)), World.globals.ToWorldSpace(new Vector2i(i - 1, k - 1)), Color.black);

                if(World.globals.grid[i,k] == 0)
                {
                    Debug.DrawLine(World.globals.ToWorldSpace(new Vector2i(i, k)), World.globals.ToWorldSpace(new Vector2i(i - 1, k - 1)), Color.black);
                    Debug.DrawLine(World.globals.ToWorldSpace(new Vector2i(i, k)), World.globals.ToWorldSpace(new Vector2i(i - 1, k - 1)), Color.black);
                }
            }
        }
    }
    /// <summary>
    /// Per-frame driver. It returns while a shot is being fired and while the bot is dead, so
    /// turn-change checks wait until both have passed.
    /// </summary>
    void Update()
    {
        if (botController.FireBow) return;
        if (debugGrid)
            DrawGrid();

        if (botController.Dead)
            return;
        // Turn changes are detected by comparing with the previous frame, so TurnStart runs once
        // per turn rather than every frame.
        if (botController.IsMyTurn && !lastCheckMyTurn)
        {
            lastCheckMyTurn = true;
            TurnStart();
        }
        if (!botController.IsMyTurn && lastCheckMyTurn)
        {
            lastCheckMyTurn = false;
            TurnEnd();
        }
        if (botController.IsMyTurn)
        {
            // Refreshes how player positions block the pathfinder each frame of the turn, before
            // any charting.
            World.globals.UpdatePlayerBlockingForPathfinding();
            // A Charmed bot walks opposite to the way it faces: 1 when facing left, -1 otherwise.
            if (botController.curState == CharacterStates.Charmed) botController.horizAxis = botController.facingLeft ? 1 : -1;
            /**************************************************
            *    BEGIN DEBUG OPTION CALCULATIONS              *
            * ************************************************/
            if (JustTestShooting)
            {
                //Temp variable debugging
                if (botTarget == null)
                {
                    // The named object is found once and cached for later frames.
                    botTarget = GameObject.Find("BotTarget").transform;
                }  
                if (botTarget != null)
                {
                    Vector3 solutionVector = new Vector3();
                    if (CalculateShootingSolution(botController.ArrowStart.transform.position, botTarget.position, out solutionVector))
                    {
                        // The test shot fires only on the frame the left mouse button is pressed
                        // and a solution exists.
                        if (Input.GetMouseButtonDown(0))
                        {
                            this.SelectBestWeapon(null);
                            World.globals.hud.UpdateInventory();
                            World.globals.hud.UpdateItemCount(botController.currentArrow);
                            botController.NetworkfacingLeft = botTarget.position.x < transform.position.x ? true : false;
                            TakeShot(solutionVector);
                            task = CurrentBotTask.SATISFIED;
                        }
                    }
                }
            }
            else if (JustTestPath)
            {
                //Temp variable debugging
                if (botTarget == null) botTarget = GameObject.Find("BotTarget").transform;
                // In path-test mode the course is recharted every frame toward the marker.
                ChartCourse(botTarget.position);
                if (currentCourse != null)
                {
                    for (int i = 1; i < currentCourse.Count; i++)
                        Debug.DrawLine(currentCourse[i - 1], currentCourse[i], Color.green);
                }
            }
            else { 
            // Only SATISFIED, ENGAGE and RESUPPLY have cases here; any other task value leaves the
            // bot idle.
            switch(task)
            {
            case CurrentBotTask.SATISFIED:
                DecideNewTask();
                break;
            case CurrentBotTask.ENGAGE:
                    UpdateEngage();
                break;
                case CurrentBotTask.RESUPPLY:
                    UpdateResupply();
                break;
            }
            }
                
            /**************************************************
            *    END DEBUG OPTION CALCULATIONS                *
            * ************************************************/
        }
        else
        {
            // Outside its turn, the bot's horizontal input is zeroed.
            botController.horizAxis = 0;
        }
    }
     //Searches your ammo and Selects the best arrow for the job. will not be as good as the old system
     bool SelectBestWeapon(Controller targetPlayer) {
        // Keeps the stocked arrow with the strictly highest score for the current task; later
        // arrows that only tie are not added. Returns false and changes nothing when every score
        // is 0. RESUPPLY and SATISFIED fall to the digging table.
        int bestDmg = 0;
        List<ArrowInfo> candidates = new List<ArrowInfo>();

        foreach (ArrowInfo arrowIn in botController.myArrows){
            if (arrowIn.Count < 1) continue;

            int improvement = 0;
            // ENGAGE uses damage scores, DEFEND uses defense scores, and other tasks use digging
            // scores.
            switch (task)
            {
                case CurrentBotTask.DEFEND:
                    improvement  = BestDefenseArrows[arrowIn.type];
                    break;
                case CurrentBotTask.ENGAGE:
                    // An ice arrow against an already frozen target scores 0 and skips the
                    // special-weapon check, so it is never picked then.
                    if (arrowIn.type.Equals("IceArrow") && targetPlayer != null && targetPlayer.curState == CharacterStates.Frozen)
                    {
                        improvement = 0;
                        break;
                    }
                    // The brain's special weapon scores 100 and clears earlier candidates, so it
                    // beats any table score.
                    if (arrowIn.type.Equals(brain.SpecialWeapon)) {
                        improvement = 100;
                        break;
                    }
                    // In "Random" mode, every stocked arrow is added with score 0, and the pick
                    // below is random among them unless the special weapon was found.
                    if (brain.SpecialWeapon.Equals("Random"))
                    {
                        improvement = 0;
                        candidates.Add(arrowIn);
                        break;
                    }
                    improvement = BestDamageArrows[arrowIn.type];
                    break;
                default:
                    improvement = BestDiggingArrows[arrowIn.type];
                    break;
            }
            // Candidates is reset whenever a higher score appears, so it holds just the current
            // best arrow, or all arrows in Random mode.
            if(improvement > bestDmg) {
                candidates.Clear();
                candidates.Add(arrowIn);
                bestDmg = improvement;
            }
        }
        if (candidates.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so any index in the list can be
            // drawn.
            ArrowInfo bestArrow = candidates[Random.Range(0, candidates.Count)];
            if (bestArrow != null)
            {
                botController.SetCurrentItemByID(bestArrow.ID);
                World.globals.hud.SetCurrentItem(bestArrow);
                return true;
            }
        }
        return false;
     }

    /// <summary>
    /// Drops the course and target; it makes no other changes.
    /// </summary>
    void UpdateDefend() {
        currentCourse = null;
        currentTarget = null;
    }

    /// <summary>
    /// Simulates the arc with Verlet steps and returns true at the first impact, with hitpt set to
    /// it. A grid hit is snapped to its cell's world position. With no impact within maxSegment
    /// steps, it returns false and hitpt stays startPos.
    /// </summary>
    private bool GravCast(Vector3 startPos, float segmentLen, int maxSegment, Vector3 impulse, float speed, out Vector3 hitpt, bool debugDraw)
    {
        hitpt = startPos;
        RaycastHit2D hit;

        // Time per step in seconds: a segment length of 3 at speed 30 gives 0.1 seconds.
        float step = segmentLen / speed;
        Vector3 pos = startPos;
        Vector3 lastPos = pos;

        Vector3 velocity = gravity * Vector3.up;
        // The check index decides when collision tests begin: i > -1 means from the first step for
        // grid casts, and i > 1 means from the third step for linecasts.
        int startCheckIdx = (useGridCast)?(-1):(1);
        for (int i = 0; i < maxSegment; i++)
        {
            // The next position adds the last displacement, the launch impulse and gravity times
            // step squared. With gravity -19.6 and step 0.1, each step falls a further 0.196
            // units.
            Vector3 nextPos = pos + (pos - lastPos) + impulse * step + velocity * step * step;
            lastPos = pos;
            pos = nextPos;
            // Zeroing the impulse after the first step means the launch only sets the initial
            // displacement; afterward only gravity changes the motion.
            impulse = Vector3.zero;
            
            if (startCheckIdx < i)
            {
                if (useGridCast)
                {
                    // The point is converted to texture space and tested for solidity in the
                    // pathfinder grid.
                    Vector2i tp = World.globals.ToTextureSpace(nextPos);
                    if (World.globals.pathFinder.IsSolid(tp.x,tp.y)) {
                        hitpt = World.globals.ToWorldSpace(tp);
                        return true;
                    }
                }
                else
                {
                    // Without grid casting, each step's segment is tested with a 2D physics
                    // linecast.
                    hit = Physics2D.Linecast(lastPos, pos);

                    if (hit.collider != null)
                    {
                        hitpt = hit.point;
                        return true;
                    }
                }
            }
            Debug.DrawLine(lastPos, pos, Color.blue);
        }
        return false;
    }
    /// <summary>
    /// First tries up to 100 random ground cells offset up to 40 cells toward the target, and keeps
    /// the first one a path reaches. If none works and a Miner's arrow is in stock, it shoots one
    /// instead. Frozen bots do nothing here.
    /// </summary>
    void TryToGetCloserTo(Vector3 target) {
        if (botController.curState == CharacterStates.Frozen) return;

        for (int tries = 0; tries < 100; ++tries)
        {
            bool shiftToRight = target.x < transform.position.x;
            bool shiftToUp = target.y < transform.position.y;
            // When the target lies to the left, the X offset is drawn from -40 to -1; otherwise
            // from 0 to 39. Y works the same way.
            int SearchRangeX = shiftToRight? Random.Range(-40, 0):Random.Range(0, 40);
            int SearchRangeY = shiftToUp ? Random.Range(-40, 0) : Random.Range(0, 40);
            Vector2i stChart = World.globals.ToTextureSpace(transform.position);
            Vector2i enChart = new Vector2i(stChart.x + SearchRangeX, stChart.y + SearchRangeY);

            // Only ground cells are tried as destinations, and pathing is attempted only for
            // those.
            if (World.globals.pathFinder.IsGround(enChart.x, enChart.y)){
                Vector3 destination = World.globals.ToWorldSpace(enChart);
                if (ChartCourse(destination)) {
                    return;
                }
            }
        }

        
        // The fallback uses the first Miner's arrow entry that has a target, then returns.
        foreach(ArrowInfo item in botController.myArrows)
        {
            if (item.type == "Miner'sArrow" && item.Count > 0)
            {
                bool success = false;
                // The current target is kept if set; otherwise the nearest eligible opponent is
                // chosen.
                if (currentTarget == null) currentTarget = DetermineBestTarget();
                if (currentTarget != null)
                {
                    botController.SetCurrentItemByID(item.ID);
                    World.globals.hud.SetCurrentItem(item);
                    Controller targetPlayer = currentTarget.gameObject.GetComponent<Controller>();
                    Vector3 solutionVector = new Vector3();
                    // A direct solution at the target counts as success, with no further search.
                    if (CalculateShootingSolution(botController.ArrowStart.transform.position, currentTarget.gameObject.transform.position, out solutionVector))
					{
                        success = true;
                    }
                    else
                    {
                        List<Vector2i> tolist = new List<Vector2i>();
						Vector2i middle = World.globals.ToTextureSpace(transform.position);
						for (int xoffset = -10; xoffset < 10; xoffset++) {
							for (int yoffset = -10; yoffset < 10; yoffset++) {
                                // Cells whose x offset is within 4 of the bot are skipped, so only
                                // cells to either side are collected from the 20 by 20 box.
                                if (xoffset < 5 && xoffset > -5)
                                    continue;
								Vector2i tile = new Vector2i(middle.x + xoffset, middle.y + yoffset);
                                if (World.globals.pathFinder.IsGround(tile.x, tile.y))
                                    tolist.Add(tile);
							}
						}

                        // Up to 5 random picks, which may repeat. A tile is accepted only when no
                        // walking path to it is found and a shot can reach it.
                        for(int i = 0; i < 5 && tolist.Count > 0; ++i)
                        {
                            int which = Random.Range(0, tolist.Count);
                            Vector2i tile = tolist[which];
                            Vector3 destination = World.globals.ToWorldSpace(tile);
                            if (World.globals.pathFinder.IsGround(tile.x, tile.y) && !ChartCourse(destination) && CalculateShootingSolution(botController.ArrowStart.transform.position, destination, out solutionVector))
                            {
                                success = true;
                                break;
                            }
                        }
                        
                    }
                    // The cooldown counts down at half rate here, so a ShotDelay of 3 takes about
                    // 6 seconds of such frames.
                    if (lastShotTime > 0) lastShotTime -= Time.deltaTime/2;
                    else if (success)
                    {
                        lastShotTime = ShotDelay;
                        TakeShot(solutionVector);
                    }
                    return;
                }
            }
        }
    }

    //look for shooting location can be based on several factors, but for the iddle behavior, it is pretty much any location.
    //returns true if search was successful
    //at the moment, the function just takes the first valid one
    bool FindValidShootingLocation(Vector3 target) 
    {
        // Collects ground cells in the 20 by 20 box around the bot, from offsets -10 to 9 on each
        // axis. It then tries up to 15 random picks, which may repeat. The first pick it can path
        // to, with a shot solution from the path's end, is kept, and currentCourse is left set to
        // that route. The solution itself is not stored and is recomputed later.
        List<Vector2i> tolist = new List<Vector2i>();
        Vector2i middle = World.globals.ToTextureSpace(transform.position);
        for (int xoffset = -10; xoffset < 10; xoffset++)
        {
            for (int yoffset = -10; yoffset < 10; yoffset++)
            {
                Vector2i targetTexSpace = new Vector2i(middle.x + xoffset, middle.y + yoffset);
                if (World.globals.pathFinder.IsGround(targetTexSpace.x, targetTexSpace.y)) tolist.Add(targetTexSpace);
            }
        }
        if (tolist.Count <= 0)
            return false;

        // On a failed shot test the course is cleared, so a false return leaves no course behind.
        for (int count = 0; count < 15; count++)
        {
            int which = Random.Range(0, tolist.Count);
            Vector2i targetTexSpace = tolist[which];
            Vector3 targetLocationWorldSpace = World.globals.ToWorldSpace(targetTexSpace);
            if (World.globals.pathFinder.IsGround(targetTexSpace.x, targetTexSpace.y) && ChartCourse(targetLocationWorldSpace))
            {
                // The shot is tested from the last point of the path, where the bot will stand.
                Vector3 shootLoc = currentCourse[currentCourse.Count - 1];
                Vector3 solutionVector;
                if (!CalculateShootingSolution(shootLoc, target, out solutionVector))
                {
                    currentCourse = null;
                    continue;
                }
                return true;
            }
        }
        return false;
    }
    //Engagement update - attempts to find a shooting location or direct shot on the enemy.
    void UpdateEngage() {//comes up close and personal
        // Re-picks the nearest target every frame. The order below is: no arrow leads to resupply;
        // a shot ready now fires; with no course, pathing to the target, then to a shooting spot,
        // then toward the target; at the course end, SATISFIED; otherwise walking. Because the
        // shot test comes before walking, the bot fires as soon as a solution appears mid-walk.
        currentTarget = DetermineBestTarget();
        Controller targetPlayer = null;

        if (currentTarget != null)
            targetPlayer = currentTarget.gameObject.GetComponent<Controller>();

        if (targetPlayer == null || targetPlayer.Dead)
        {
            currentTarget = null;
            task = CurrentBotTask.SATISFIED;
            return;
        }

        Vector3 target;
        // At this point targetPlayer is never null, so the aim point is the opponent's Body.
        if (targetPlayer != null)
            target = targetPlayer.Body.transform.position;
        else
            target = currentTarget.gameObject.transform.position;

        // Selecting the weapon first matters because CalculateShootingSolution reads the current
        // arrow type.
        bool foundWeapon = SelectBestWeapon(targetPlayer);
        Vector3 solutionVector = new Vector3();
        // With no usable arrow, this frame runs resupply logic; the task itself stays ENGAGE.
        if (!foundWeapon)
        {
            UpdateResupply();
        }
        else if (CalculateShootingSolution(botController.ArrowStart.transform.position, target, out solutionVector))
        {
            botController.NetworkfacingLeft = currentTarget.gameObject.transform.position.x < transform.position.x ? true : false;
            // Here the cooldown counts down at full rate; after firing, the task becomes SATISFIED
            // so the next frame decides anew.
            if (lastShotTime > 0) lastShotTime -= Time.deltaTime;
            else
            {
                lastShotTime = ShotDelay;
                TakeShot(solutionVector);
                task = CurrentBotTask.SATISFIED;
            }
        }
        else if (currentCourse == null)
        {
            // The && short-circuits, so a shooting location is searched only when a direct path
            // fails, and moving closer is tried only when both fail.
            if(!ChartCourse(currentTarget.gameObject.transform.position) && !FindValidShootingLocation(targetPlayer.Body.transform.position))
                TryToGetCloserTo(currentTarget.gameObject.transform.position);
        }
        else if (AtCourseEnd())
        {//generally if we reached the end of the course but have not attacked, the opponent is not within valid
            //shooting position or the bot's shot power and arc angle is not within the scope of this project
            currentCourse = null;
            task = CurrentBotTask.SATISFIED; //satisfied for now. The collection minigame has begun.
        }
        else
        {
            ProceedOnCourse();
        }

    }
    /// <summary>
    /// With no course, it ranks drops once per turn and tries the first 20 in order until one can
    /// be charted. Failing that, it picks a random point within 30 units horizontally and 20
    /// vertically, which goes to TryToGetCloserTo. Once a course exists, it walks it until the end
    /// and then becomes SATISFIED.
    /// </summary>
    void UpdateResupply() {
        if (currentCourse == null)
        { 
            if (refreshDropChoices)
            {
                dropChoices = new List<TargetInfo>();
                foreach (DropBox drop in World.globals.activeDrops)
                {
                    // The base score of 1 keeps the divisor positive. An arrow drop adds its three
                    // table scores; an item drop adds 8 for an extra life, 5 for a shield, or up
                    // to 5 scaled by missing health.
                    float score = 1;

                    ArrowInfo ai = drop.GetContent() as ArrowInfo;
                    if (ai != null)
                    {
                        score += BestDefenseArrows[ai.type];
                        score += BestDamageArrows[ai.type];
                        score += BestDiggingArrows[ai.type];
                    }

                    ItemInfo ii = drop.GetContent() as ItemInfo;
                    if (ii != null)
                    {
                        if (ii.type == "ExtraLifePickup") score += 8;
                        if (ii.type == "Shield") score += 5;
                        // At 25 of 100 health, a health drop adds (1 - 0.25) * 5 = 3.75.
                        if (ii.type == "Health") score += (1 - (botController.health / botController.maxHealth)) * 5;
                    }

                    float dist = Vector3.Distance(drop.transform.position, transform.position);
                    // Distance per point of score: the list is sorted on it, so near and valuable
                    // drops are tried first.
                    float val = dist / score;

                    TargetInfo ti = new TargetInfo();
                    ti.score = val;
                    ti.gameObject = drop.gameObject;

                    dropChoices.Add(ti);
                }
                // Ascending order puts the lowest distance per score first: a drop 20 away with
                // score 10 (2.0) ranks ahead of one 6 away with score 1 (6.0).
                dropChoices.Sort((TargetInfo p1, TargetInfo p2) => p1.score.CompareTo(p2.score));

                refreshDropChoices = false;
            }
            // Entries whose drop object was destroyed since the ranking was built are skipped.
            for (int i = 0; i < dropChoices.Count && i < 20; i++) //arbitrary, the bot pondersover only reasonable options
            {
                if (dropChoices[i].gameObject == null) continue;
                TargetInfo ti = dropChoices[i];

                Vector3 selection = ti.gameObject.transform.position;
                // The goal is pushed 1 unit past the drop along the line from the bot, so the walk
                // passes through the box.
                selection = selection + (selection - transform.position).normalized;
                if (ChartCourse(selection))
                {
                    return;
                }
            }

            //BEGIN RANDOM WALK
            if(currentCourse == null || currentCourse.Count == 0)
                TryToGetCloserTo(new Vector3(Random.Range(transform.position.x - 30, transform.position.x + 30), 
                                             Random.Range(transform.position.y - 20, transform.position.y + 20), 0));
        }
        else if (AtCourseEnd())
        {
            currentCourse = null;
            task = CurrentBotTask.SATISFIED; //satisfied for now. The collection minigame has begun.
        }
        else
        {
            ProceedOnCourse();
        }
    }
    /// <summary>
    /// When no course exists, it charts toward the point FindSafePlace picks; if charting fails,
    /// the next frame tries again with a new sample.
    /// </summary>
    void UpdateRetreat() {
        if (currentCourse == null)
        { // calculating the furthest place and going there
            Vector3 safePlace = FindSafePlace();
            ChartCourse(safePlace);
        }
        else if (AtCourseEnd())
        {
            currentCourse = null;
            task = CurrentBotTask.SATISFIED; //satisfied for now. The collection minigame has begun.
        }
        else
        {
            ProceedOnCourse();
        }
    }
    /// <summary>
    /// Picks a random point up to 100 units away on each axis. The search ends with SATISFIED when
    /// that point is on screen, or when no path to it can be charted; while a course exists, the
    /// bot walks it.
    /// </summary>
    void ExploreLocationUpdate() { //currently collaborative for supply and target searches
        if (!searchLocationValid)
        {
            // UnityEngine.Random with ints draws -100 to 99, and the point keeps the bot's
            // position as its base.
            searchLocation = new Vector2(transform.position.x + UnityEngine.Random.Range(-100, 100), 
                                         transform.position.y + UnityEngine.Random.Range(-100, 100));
            searchLocationValid = true;
        }
        else if (PointOnScreen(searchLocation))
        {
            searchLocationValid = false;//arrived and see nothing
            task = CurrentBotTask.SATISFIED;
        }
        else if (currentCourse != null)
        {
            ProceedOnCourse();
        }
        else if (!ChartCourse(searchLocation))
        {
            searchLocationValid = false;//invalid pathing
            currentCourse = null;
            task = CurrentBotTask.SATISFIED;
        }
    }
    /// <summary>
    /// The found flag is cleared when consumed, so each find ends the search only once.
    /// </summary>
    void UpdateSupplySearch() {
        ExploreLocationUpdate();
        if (newSupplyFound)
        {
            newSupplyFound = false;
            task = CurrentBotTask.SATISFIED; //satisfied for now. The collection minigame has begun.
        }
    }
    /// <summary>
    /// Same pattern as the supply search, but it is driven by newTargetFound.
    /// </summary>
    void UpdateTargetSearch() {
        ExploreLocationUpdate();
        if (newTargetFound)
        {
            newTargetFound = false;
            task = CurrentBotTask.SATISFIED;
        }
    }
    /*------Support Functions--------*/
    bool PointOnScreen(Vector3 pt)
    {
        // The bounds are strict, so a point exactly on a screen edge counts as off screen.
        Vector3 screenPoint = cam.WorldToScreenPoint(pt);
        //check if vector is within view DIRECTLY, if so return true.
        if (screenPoint.x > 0 && screenPoint.x < cam.pixelWidth && screenPoint.y > 0 && screenPoint.y < cam.pixelHeight)
            return true;
        return false;
    }

}
