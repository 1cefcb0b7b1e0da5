namespace ElleDor.CubeTri
{
    /// <summary>
    /// Shape of the player and of a gate
    /// </summary>
    public enum FORM { cube, sphere, tetra };
}
