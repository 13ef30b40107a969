/*
 * Calls the tank, chip and chest config initialisers once, from Awake, in that order.
 */
using UnityEngine;

public class LoadAllConfig : MonoBehaviour
{
    private void Awake()
    {
        TankConfig.InitTankConfig();
        ChipConfig.InitChipConfig();
        HomeViewChestList.InitChestConfig();
    }
}
