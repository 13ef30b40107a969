/*
 * Plays DOTween fly effects that spawn copies of a prefab, move them outward from a start point,
 * then to a target, and destroy them on arrival. The static methods share one canvas loaded from
 * Resources on first use and kept across scene loads; if it is missing they return without
 * animating. ShowAwardEffect is an instance method reached through the lazily created Instance and
 * needs scene objects named "UICamera" and "Canvas", while parenting particles to the given
 * transform. Both multi-particle effects call SetUpdate(true), so they ignore Time.timeScale.
 */
using UnityEngine;
using DG.Tweening;

public class EffectManager : MonoBehaviour
{
    private static EffectManager _instance;
    private const string ResourcePath = "Prefabs/GlodFlyCanvas"; // 金币飞行特效在Resources下的路径
    private static float _oneAnimTime = 0.3f;
        
    /// <summary>
    /// 创建单例
    /// </summary>
    public static EffectManager Instance
    {
        get
        {
            // Creates a hidden host object on first access and keeps it across scene loads.
            if (_instance == null)
            {
                GameObject obj = new GameObject(typeof(EffectManager).ToString());
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<EffectManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 表现飞行特效
    /// </summary>
    /// <param name="startPos">飞行起点</param>
    /// <param name="targetPos">终点</param>
    /// <param name="parent">特效父级</param>
    /// <param name="prefabName">特效资源名(Resources文件夹下)</param>
    /// <param name="num">飞行数量</param>
    public void ShowAwardEffect(Vector3 startPos, Vector3 targetPos, Transform parent,string prefabName,int siblingIndex = -1,int num = 10,System.Action onFinish = null)
    {
        var _mainCam = GameObject.Find("UICamera")?.GetComponent<Camera>();
        Canvas _flyCanvas = GameObject.Find("Canvas")?.GetComponent<Canvas>();
        // Returns before spawning anything when either named object is absent.
        if (_mainCam == null || _flyCanvas == null)
        {
            return;
        }
        Sequence squence = DOTween.Sequence();
        for (int i = 0; i < num; i++)
        {
            var prefab = GameObject.Instantiate(Resources.Load<GameObject>(prefabName));
            prefab.transform.SetParent(parent,false);
            if (siblingIndex != -1)
            {
                prefab.transform.SetSiblingIndex(siblingIndex);
            }
            // Each particle gets its own burst time of 0.4 to 0.6 seconds, and its move to the
            // target is inserted at that same time, so it starts when its burst ends.
            float dTime = UnityEngine.Random.Range(0.4f, 0.6f);
            prefab.transform.position = startPos;
            squence.Insert(0,prefab.transform.DOMove(startPos + UnityEngine.Random.insideUnitSphere, dTime).SetEase(Ease.OutSine));
            squence.Insert(dTime,prefab.transform.DOMove(targetPos, UnityEngine.Random.Range(0.8f, 1.2f)).SetEase(Ease.InOutSine).OnComplete(() => GameObject.Destroy(prefab)));
        }
        squence.SetUpdate(true);
        // AppendCallback runs after the longest inserted tween, so onFinish fires once after every
        // particle has arrived.
        squence.AppendCallback(() => onFinish?.Invoke());
    }
        
    /// <summary>
    /// 表现环绕飞行特效(以角色为中心例如气泡飞行)
    /// </summary>
    /// <param name="startPos">飞行起点</param>
    /// <param name="targetPos">终点</param>
    /// <param name="prototype">特效原型</param>
    /// <param name="num">飞行数量</param>
    public static void ShowAwardEffectRound(Vector3 startPos, Vector3 targetPos, GameObject prototype,int siblingIndex = -1,int num = 10,System.Action onFinish = null)
    {
        CreateInstanceIfNeed();
        if (!_moneyFlyRoot)
        {
            return;
        }
        Sequence squence = DOTween.Sequence();
        // Particles are spread evenly on a circle of radius 150: with num 10, step is 36 degrees.
        float step = 360f / num;
        int r = 150;
        for (int i = 0; i < num; i++)
        {
            var prefab = GameObject.Instantiate(prototype);
            prefab.transform.SetParent(_moneyFlyRoot.transform,false);
            if (siblingIndex != -1)
            {
                prefab.transform.SetSiblingIndex(siblingIndex);
            }
            float angle = i * step;

            // For i 0 the point is (startPos.x + 150, startPos.y); for i 5 (180 degrees) it is
            // about startPos.x - 150.
            float x = startPos.x + r * Mathf.Cos(angle * 3.14f / 180.0f);
            float y = startPos.y + r * Mathf.Sin(angle * 3.14f / 180.0f);
            prefab.transform.position = startPos;
            Vector3 pos = new Vector3(x, y, startPos.z);
            squence.Insert(0,prefab.transform.DOMove(pos, _oneAnimTime).SetEase(Ease.OutSine));
            // Every particle leaves its circle point at the same moment, _oneAnimTime 0.3 seconds,
            // then takes 0.8 to 1.2 seconds to reach the target.
            squence.Insert(_oneAnimTime,prefab.transform.DOMove(targetPos, UnityEngine.Random.Range(0.8f, 1.2f)).SetEase(Ease.InOutSine).OnComplete(() => GameObject.Destroy(prefab)));
        }
        squence.SetUpdate(true);
        squence.AppendCallback(() => onFinish?.Invoke());
    }

    private static GameObject _moneyFlyRoot;

    /// <summary>
    /// Loads the shared fly canvas once; later calls reuse it while it exists.
    /// </summary>
    private static void CreateInstanceIfNeed()
    {
        if (_moneyFlyRoot)
        {
            return;
        }

        _moneyFlyRoot = GameObject.Instantiate(Resources.Load<GameObject>(ResourcePath));
        GameObject.DontDestroyOnLoad(_moneyFlyRoot);
    }

    public static void ShowOneFly(Vector3 startPos, Vector3 targetPos, GameObject prototype, GameObject delayShowGameObject)
    {
        CreateInstanceIfNeed();

        if (!_moneyFlyRoot)
        {
            return;
        }

        // A single copy grows to unit scale while moving to the target over 0.5 seconds; on
        // arrival it reveals delayShowGameObject and destroys itself.
        var prefab = GameObject.Instantiate(prototype);
        prefab.transform.SetParent(_moneyFlyRoot.transform, false);
        prefab.transform.position = startPos;
        float animTime = 0.5f;
        Sequence squence = DOTween.Sequence();
        squence.Insert(0, prefab.transform.DOScale(new Vector3(1, 1, 1), animTime).SetEase(Ease.OutSine));
        squence.Insert(0,prefab.transform.DOMove(targetPos, animTime).SetEase(Ease.InOutSine).OnComplete(() => {
            delayShowGameObject.SetActive(true);
            GameObject.Destroy(prefab);
        }));
    }
}
