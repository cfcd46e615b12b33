// Stand-in for the third-party ballistic trajectory helper `fts` (solve_ballistic_arc,
// ballistic_range), which is not in the repository. Only the calls the bots make are here,
// worked out from the projectile equations. Up is +y; the ground plane is x/z; gravity is
// passed as a positive magnitude pulling toward -y.
using UnityEngine;

#pragma warning disable CS8981 // the published helper's class name is lower case
public static class fts
{
    /// <summary>
    /// Launch velocities of magnitude <paramref name="proj_speed"/> from <paramref name="proj_pos"/>
    /// whose arcs pass through <paramref name="target"/>. Returns how many there are (0, 1 or 2):
    /// s0 is the flatter arc, s1 the higher one; unused outputs are zero.
    /// </summary>
    public static int solve_ballistic_arc(Vector3 proj_pos, float proj_speed, Vector3 target, float gravity, out Vector3 s0, out Vector3 s1)
    {
        s0 = Vector3.zero;
        s1 = Vector3.zero;

        double dx = target.x - proj_pos.x;
        double dy = target.y - proj_pos.y;
        double dz = target.z - proj_pos.z;
        double x = System.Math.Sqrt(dx * dx + dz * dz);
        double v = proj_speed;
        double v2 = v * v;
        double g = gravity;

        if (x < 1e-6)
        {
            // Target straight above or below: only a vertical shot reaches it, and upward only
            // if the apex v^2 / 2g is high enough.
            if (dy > 0 && v2 < 2 * g * dy)
            {
                return 0;
            }
            s0 = new Vector3(0f, dy >= 0 ? proj_speed : -proj_speed, 0f);
            return 1;
        }

        // At launch angle a the height after horizontal distance x is
        //   y = x tan(a) - g x^2 (1 + tan^2(a)) / (2 v^2),
        // a quadratic in tan(a) with roots  tan(a) = (v^2 -+ sqrt(v^4 - g (g x^2 + 2 y v^2))) / (g x).
        double disc = v2 * v2 - g * (g * x * x + 2 * dy * v2);
        if (disc < 0)
        {
            return 0;
        }

        double root = System.Math.Sqrt(disc);
        double ux = dx / x;
        double uz = dz / x;

        s0 = LaunchVector(ux, uz, v, System.Math.Atan2(v2 - root, g * x));
        if (root <= 0)
        {
            return 1;
        }
        s1 = LaunchVector(ux, uz, v, System.Math.Atan2(v2 + root, g * x));
        return 2;
    }

    /// <summary>
    /// The farthest horizontal distance a projectile launched at <paramref name="speed"/> can land,
    /// when the landing point lies <paramref name="initial_height"/> below the launch point
    /// (negative: above it): (v / g) * sqrt(v^2 + 2 g h), or 0 when that height cannot be reached.
    /// </summary>
    public static float ballistic_range(float speed, float gravity, float initial_height)
    {
        double inner = (double)speed * speed + 2.0 * gravity * initial_height;
        return inner > 0 ? (float)(speed / (double)gravity * System.Math.Sqrt(inner)) : 0f;
    }

    private static Vector3 LaunchVector(double ux, double uz, double speed, double angle)
    {
        double horizontal = speed * System.Math.Cos(angle);
        return new Vector3((float)(ux * horizontal), (float)(speed * System.Math.Sin(angle)), (float)(uz * horizontal));
    }
}
