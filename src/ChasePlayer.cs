/*
 * Moves this object along a grid path toward the current player, replanning every UpdateFrequency
 * seconds. Update picks the nearest registered player and charts a course only when that player is
 * the current one; otherwise it drops the course so the object stops. ChartCourse fills
 * currentCourse with world waypoints and zeroes currentCourseIdx and timer, which ProceedOnCourse
 * then uses to walk one segment at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ChasePlayer : MonoBehaviour {

    public short maxJumpHeight = 4;
    public float MoveSpeed = 3f;               
    /// <summary>
    /// Starts negative so the first Update plans at once, then counts down in seconds.
    /// </summary>
    float CourseUpdateTimer = -1;           
    float UpdateFrequency = 1.5f;
    Controller currentTarget;           
    int currentCourseIdx;
    float timer;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
        if(World.globals.currentPlayer != null && CourseUpdateTimer < 0)
        {
            Controller targ = World.globals.currentPlayer;
            float dist = Vector3.Distance(transform.position, targ.transform.position);
            // Only a strictly shorter distance replaces targ, so ties keep the current player.
            foreach (Controller c in World.globals.allPlayers)
            {
                float tmp = Vector3.Distance(c.transform.position, this.transform.position);
                if (tmp < dist)
                {
                    dist = tmp;
                    targ = c;
                }
            }

            if(targ == World.globals.currentPlayer)
            {
                currentTarget = targ;
                ChartCourse(targ.transform.position);
            }
            else
            {
                // With no course, movement halts until a later replan finds the current player
                // nearest.
                currentCourse = null;
            }
            CourseUpdateTimer = UpdateFrequency;
        }
        CourseUpdateTimer -= Time.deltaTime;

        if(currentCourse != null)
        {
            ProceedOnCourse();
        }
    }

    bool ChartCourse(Vector3 destination)
    {                                                
        currentCourseIdx = 0;
        timer = 0;
        Vector2i start = World.globals.ToTextureSpace(transform.position);
        Vector2i end = World.globals.ToTextureSpace(destination);

        // On failure currentCourse is kept, but it restarts from its first waypoint because index
        // and timer were already zeroed.
        if(start.x < 0 || start.x > World.globals.grid.GetUpperBound(0) || start.y < 0 || start.y > World.globals.grid.GetUpperBound(1) 
            || end.x < 0 || end.x > World.globals.grid.GetUpperBound(0) || end.y < 0 || end.y > World.globals.grid.GetUpperBound(1))
        {
            return false;
        }

        // Walks up to the first nonzero cell, stopping at the grid's top row.
        while(start.y < World.globals.grid.GetUpperBound(1) && World.globals.grid[start.x, start.y] == 0)
        {
            start.y ++;
        }
        while (end.y < World.globals.grid.GetUpperBound(1) && World.globals.grid[end.x, end.y] == 0)
        {
            end.y ++;
        }
        currentCourse = null;
        start.x = Mathf.Clamp(start.x, 0, World.globals.level.ground.AlphaWidth - 1);
        start.y = Mathf.Clamp(start.y, 0, World.globals.level.ground.AlphaHeight - 1);
        end.x = Mathf.Clamp(end.x, 0, World.globals.level.ground.AlphaWidth - 1);
        end.y = Mathf.Clamp(end.y, 0, World.globals.level.ground.AlphaHeight - 1);
        
        // Recalculate max jump height in case it changes
        
        maxJumpHeight = (short)Mathf.Ceil(World.botMaxJump / World.globals.level.texelHeight);

        // The jump limit is in texels, rounded up: botMaxJump 1.0 with texelHeight 0.3 gives
        // Ceil(3.33) = 4.
        List<Vector2i> path = World.globals.pathFinder.FindPath(start, end, 1, 1, maxJumpHeight);

        if (path != null && path.Count > 0)
        {                         
            currentCourse = new List<Vector3>();
            foreach(Vector2i p in path)
            {
                currentCourse.Add(World.globals.ToWorldSpace(p));
            }
            // Reversed so the object walks the waypoints in the opposite order to FindPath's list.
            currentCourse.Reverse();
            return true;
        }

        return false;
        
    }

    void ProceedOnCourse()
    {            
        if(currentCourse == null)
        {                                                         
            return; 
        }

        for(int i = 0; i < currentCourse.Count - 1; i++)
        {
            Debug.DrawLine(currentCourse[i], currentCourse[i + 1], Color.green);
        }

        // After the last waypoint the object stays put until a replan.
        if (currentCourseIdx < currentCourse.Count - 1)
        {                       
            timer += Time.deltaTime;
            Vector3 v1 = currentCourse[currentCourseIdx];
            Vector3 v2 = currentCourse[currentCourseIdx + 1];
            // t is elapsed time over segment travel time: a 3-unit segment at MoveSpeed 3 takes 1
            // second, so after 0.5 seconds t is 0.5.
            float t = timer * MoveSpeed / Vector3.Distance(v1, v2);        
            transform.position = Vector3.Lerp(v1, v2, t);
            
            // Overshoot past 1 is dropped when timer resets, so each segment starts exactly at its
            // waypoint.
            if(t >= 1)
            {                 
                timer = 0;
                currentCourseIdx ++;
            }
        }
    }
}
