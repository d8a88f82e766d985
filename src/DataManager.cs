/*
 * Singleton that holds the shared GlobalDataAssets colors read by balls, obstacles and pixels.
 */
using UnityEngine;

public class DataManager : Singleton<DataManager>
{
    public GlobalDataAssets globalData;

    protected DataManager()
    {
    }
}
