// Stand-in for TileWorldCreator 3's TWC.TileWorldCreator (a small random grid per layer, built as "<layer>_layer" objects).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TWC
{
	public class TileWorldCreator : MonoBehaviour
	{
		// The blueprint: one entry per layer, each built as "<name>_layer" under this object.
		public List<string> layers = new List<string>();
		public int width = 4, height = 4;

		public event Action<TileWorldCreator> OnBlueprintLayersComplete;
		public event Action<TileWorldCreator> OnBuildLayersComplete;

		int? _seed;
		readonly List<bool[,]> _maps = new List<bool[,]>();

		public void SetCustomRandomSeed(int seed) => _seed = seed;

		public void DisableCustomRandomSeed() => _seed = null;

		public void ExecuteAllBlueprintLayers()
		{
			var random = _seed.HasValue ? new System.Random(_seed.Value) : new System.Random();
			_maps.Clear();
			foreach (string layer in layers)
			{
				var map = new bool[width, height];
				for (int x = 0; x < width; x++)
				{
					for (int y = 0; y < height; y++)
					{
						map[x, y] = random.Next(2) == 0;
					}
				}
				_maps.Add(map);
			}
			OnBlueprintLayersComplete?.Invoke(this);
		}

		// Each filled cell becomes a blank tile carrying a MeshFilter. As the real builder, it spreads the
		// work over later frames (a row of tiles a frame) and reports when all layers stand.
		public void ExecuteAllBuildLayers(bool forceCompleteRebuild) => StartCoroutine(BuildLayers());

		IEnumerator BuildLayers()
		{
			for (int i = 0; i < _maps.Count; i++)
			{
				var layer = new GameObject(layers[i] + "_layer");
				layer.transform.SetParent(transform, false);
				for (int x = 0; x < width; x++)
				{
					yield return null;
					for (int y = 0; y < height; y++)
					{
						if (_maps[i][x, y])
						{
							var tile = new GameObject("tile_" + x + "_" + y);
							tile.transform.SetParent(layer.transform, false);
							tile.transform.localPosition = new Vector3(x, 0, y);
							tile.AddComponent<MeshFilter>();
						}
					}
				}
			}
			OnBuildLayersComplete?.Invoke(this);
		}
	}
}
