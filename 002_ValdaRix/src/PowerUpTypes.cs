/// <summary>
/// Names the eight kinds of power-up, Mystery among them.
/// </summary>
public enum PowerUpTypes
{
    CoolDowner,
    SpeedUp,
    SlowDown,
    DoubleBarrel,
    ForceField,
    Shield,
    Health,
    Mystery
}
