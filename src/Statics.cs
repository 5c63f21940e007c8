/// <summary>
/// Tags and layers shared by the scripts.
/// </summary>
public static class Statics
{
    public const string player = "Player";
    public const string enemy = "Enemy";
    /// <summary>Mask of the enemy layer (9), for the player's turret shots.</summary>
    public const int Enemy = 1 << 9;
}
