/*
 * Records an owned ship and its weapon slots, stored as ints and returned as JoystickButton
 * values; the slot list is created on first use.
 */
using System;
using System.Collections.Generic;

public class UserShipData
{
    public string ShipName;
    public List<int> OwnedWeaponSlotNumber;

    public List<JoystickButton> GetOwnedSlots()
    {
        if (OwnedWeaponSlotNumber == null) OwnedWeaponSlotNumber = new List<int>();
        return OwnedWeaponSlotNumber.ConvertAll(number => ((JoystickButton)number));
    }

    public void AddWeaponSlot(JoystickButton slot)
    {
        var intSlot = (int)slot;
        if (OwnedWeaponSlotNumber == null) OwnedWeaponSlotNumber = new List<int>();
        // Duplicate slots are ignored.
        if (OwnedWeaponSlotNumber.Contains(intSlot) == false) OwnedWeaponSlotNumber.Add(intSlot);
    }
}
