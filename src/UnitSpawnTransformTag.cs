/*
 * Joins the camera focus group only after the UnitSpawner on the same object has started spawning,
 * checking every frame after each enable.
 */
using System.Collections;
using TDSTK;
using UnityEngine;

public class UnitSpawnTransformTag : TransformTag
{
    UnitSpawner _spawner;
    private void OnEnable()
    {
        if (this._spawner == null)
        {
            _spawner = GetComponent<UnitSpawner>();
        }
        StartCoroutine(AddTransformWhenSpawn());
    }

    IEnumerator AddTransformWhenSpawn()
    {
        while (!_spawner.spawnStarted)
        {
            yield return null;
        }
        CameraFocus.AddTransformTag(this);
    }
}
