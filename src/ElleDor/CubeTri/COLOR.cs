namespace ElleDor.CubeTri
{
    /// <summary>
    /// Colour of the player and of a gate; an index into GameManager.colors
    /// </summary>
    public enum COLOR { red, green, blue };
}
