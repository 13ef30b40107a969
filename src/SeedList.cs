/*
 * Asset holding stage seeds; GetRandomSeed returns a random entry of the given list, and the
 * indexer throws if that list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/SeedList", order = 1)]
public class SeedList : ScriptableObject
{
    public List<int> stageModeSeeds;

    public int GetRandomSeed(List<int> seedlist)
    {
        var index = Random.Range(0, seedlist.Count);
        return seedlist[index];
    }
}
