/// <summary>
/// Integer cell coordinates on the level's pathfinding grid, as World.ToTextureSpace gives them:
/// x grows to the right and y grows upward. Value type: copies are independent.
/// </summary>
public struct Vector2i
{
    public int x;
    public int y;

    public Vector2i(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
