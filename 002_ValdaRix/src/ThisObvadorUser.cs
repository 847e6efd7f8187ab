/*
 * Reads and changes the user's owned ships and power-up counts, all kept in UserData.
 */
using ValdaRix.Models;
using System.Linq;

public class ThisObvadorUser : ObvadorUser<ThisObvadorUserData>
{
    public UserShipData GetOwnedShipByName(string shipName)
    {
        // Returns null when the ship isn't owned; duplicate names throw.
        return UserData.OwnedShips.SingleOrDefault(s => s.ShipName == shipName);
    }

    #region PowerUps

    public int GetPowerUpAmount(string powerUpTypeName)
    {
        return UserData.PowerUps.ContainsKey(powerUpTypeName) ? UserData.PowerUps[powerUpTypeName] : 0;
    }
    void AddPowerUpAmount(string powerUpTypeName, int value)
    {
        // A missing type starts from 0, and nothing stops the count from going below zero, so
        // using a power-up at 0 stores -1.
        UserData.PowerUps[powerUpTypeName] = GetPowerUpAmount(powerUpTypeName) + value;
    }
    public void AddPowerUp(string powerUpTypeName)
    {
        AddPowerUpAmount(powerUpTypeName, 1);
    }
    public void UsePowerUp(string powerUpTypeName)
    {
        AddPowerUpAmount(powerUpTypeName, -1);
    }

    #endregion
}
