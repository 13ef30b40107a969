/*
 * Builds a tile map at scene start and begins play once it is built. Start opens the matching
 * dialog, instantiates one map prefab as a child, applies the seed and runs the blueprint layers.
 * When those finish, BuildMap hooks the build-complete handlers and runs the build layers. The
 * handlers then tag the listed navigation layers, statically batch the listed batch layers, end
 * the matching view, show the control panel and resume the game. Layers are found by object name,
 * which is the layer name with "_layer" appended.
 */
using System;
using System.Collections.Generic;
using TWC;
using TDSTK;
using UnityEngine;
using UnityEngine.AI;
using BridaRa;
using BridaRa.Dialog;
using Object = System.Object;
using DG.Tweening;

public partial class MapController : MonoBehaviour
{
    [Header("地图是否随机")] 
    public bool randomMap = true;
    
    [Header("匹配弹窗预制件")]
    public GameObject matchingDialog;
    
    [Header("地图配置文件")]
    public List<GameObject> mapPrefab;

    [Header("地图Index")]
    public int mapIndex;
    [Header("地图种子")]
    public int mapSeed;

    [Header("玩家控制面板")]
    public GameObject playerControlPanel;
    
    [Header("需要动态添加导航组件的层级")]
    public List<String> navLayer;
    
    [Header("需要动态调用静态合批层级")]
    public List<String> batchLayer;
    
    public bool addArrow;
    public GameObject arrowPrefab;
    public String arrowMap;
    public int arrowMapIndex;
    
    private TileWorldCreator _tileWorldCreator;
    void Start()
    {
        LoadMatchingView(matchingDialog);
        // With randomMap the index is drawn from 0 to Count-1, because Range's int upper bound is
        // exclusive. Otherwise mapIndex is used as is and must lie within the list.
        int index = randomMap ? UnityEngine.Random.Range(0,mapPrefab.Count):mapIndex;
        _tileWorldCreator = AddMapCreator(mapPrefab[index]);
        // Subscribed before the layers run, so the handler is already in place when they complete.
        _tileWorldCreator.OnBlueprintLayersComplete += BuildMap;
        SetMapSeed();
        //执行地图生成
        _tileWorldCreator.ExecuteAllBlueprintLayers();  
    }
    
    private void BuildMap(TileWorldCreator twc)
    {
        // Event handlers run in subscription order, so navigation tags and batching are applied
        // before StartGame resumes the game.
        _tileWorldCreator.OnBuildLayersComplete += SetNavMesh;
        _tileWorldCreator.OnBuildLayersComplete += SetBatching;
        _tileWorldCreator.OnBuildLayersComplete += StartGame;
        _tileWorldCreator.OnBuildLayersComplete += AddArrow;
        twc.ExecuteAllBuildLayers(false);
    }

    private void StartGame(TileWorldCreator twc)
    {
        EventManager.Broadcast(GameUIEvent.MatchingEnd);
        playerControlPanel.SetActive(true);
        GameManager.ResumeGame();
    }

    private void SetMapSeed()
    {
        // A seed of 0 turns the custom seed off; any other value is passed to the creator.
        if (mapSeed != 0)
        {
            _tileWorldCreator.SetCustomRandomSeed(mapSeed);
            Debug.Log("设置自定义地图随机种子" + mapSeed);
        }
        else
        {
            _tileWorldCreator.DisableCustomRandomSeed();
        }
    }

    private void SetNavMesh(TileWorldCreator twc)
    {
        if (navLayer.Count != 0)
        {
            navLayer.ForEach(delegate(String layer)
            {
                Debug.Log("配置导航图层" + layer);
                GameObject map = FindMapObject(layer);
                if (map!=null)
                {
                    foreach (MeshFilter meshFilter in map.GetComponentsInChildren<MeshFilter>()) {
                        // GetComponentsInChildren also returns the layer object itself, so it is
                        // tagged too if it has a MeshFilter.
                        meshFilter.gameObject.AddComponent<NavMeshSourceTag>();
                    };
                }
            });
        }
    }

    private void SetBatching(TileWorldCreator twc)
    {
        if (batchLayer.Count != 0)
        {
            batchLayer.ForEach(delegate(String layer)
            {
                Debug.Log("设置静态合批图层"+layer);
                // Layers also listed in navLayer are left unbatched; this return only skips the
                // current layer inside the ForEach delegate.
                if (navLayer.Contains(layer))
                {
                    Debug.Log(layer+"已启用动态寻路无法设置静态合批");
                    return;
                }
                GameObject map = FindMapObject(layer);
                if (map!=null)
                {
                    // Only direct children are collected, and Combine batches them with the layer
                    // object as root.
                    GameObject[] batchObjs = new GameObject[map.transform.childCount]; 
                    for (int i = 0; i < map.transform.childCount; i++)
                    {
                        batchObjs[i] = map.transform.GetChild(i).gameObject;
                    }
                    StaticBatchingUtility.Combine(batchObjs,map);
                }
            });
        }
    }

    private GameObject FindMapObject(string layer)
    {
       // Returns null when no object has that name, which both callers check.
       return GameObject.Find(layer+"_layer");
    }

    private void LoadMatchingView(GameObject view)
    {
        // The matching dialog opens without its popup animation.
        DialogManager.Option option = new DialogManager.Option()
        {
            showPopupAnim = false
        };
        DialogManager.OpenDialog(view,option);
    }

    private TileWorldCreator AddMapCreator(GameObject mapPrefab)
    {
        GameObject map = GameObject.Instantiate(mapPrefab);
        map.transform.SetParent(gameObject.transform);
        return map.GetComponent<TileWorldCreator>();
    }
}
