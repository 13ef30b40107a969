// Second part of MapController: after the map is built, puts arrowPrefab on tile arrowMapIndex of
// the arrowMap layer ("<arrowMap>_layer"), e.g. to show the way.
using TWC;
using UnityEngine;

public partial class MapController
{
    private void AddArrow(TileWorldCreator twc)
    {
        GameObject map = FindMapObject(arrowMap);
        if (!addArrow || map == null) return;
        Transform tile = map.transform.GetChild(arrowMapIndex);
        Instantiate(arrowPrefab, tile.position, tile.rotation, map.transform);
    }
}
