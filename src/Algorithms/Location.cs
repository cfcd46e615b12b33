/*
 * Pairs an xy and a z integer in a mutable value type.
 */
namespace Algorithms
{
    public struct Location
    {
        public int xy;
        public int z;
        public Location(int xy, int z)
        {
            this.xy = xy;
            this.z = z;
        }
    }
}
