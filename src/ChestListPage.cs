/*
 * Shows chests in the boxRoot slots, rebuilding them from locally saved ChestListLocalItem records
 * on enable and adding one when a OneBoxFly event arrives. A new chest goes into the first saved
 * record whose existBox is false, or is appended while fewer than four records exist; otherwise it
 * is dropped unsaved. Each placed chest saves the list, spawns a hidden ChestListPageItem under
 * its slot and lets EffectManager.ShowOneFly reveal it on arrival. Unlock buttons are shown on all
 * chests only while none is counting down; ChestListClickUnlock hides them all, and
 * ChestListOpenChest removes the opened item and recomputes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BridaRa;

public class ChestListPage : MonoBehaviour
{
    /// <summary>
    /// Slot parents; a record's location is used as the index into this list.
    /// </summary>
    public List<GameObject> boxRoot = new List<GameObject>();
    
    [HideInInspector] 
    public List<ChestListPageItem> listChestListPageItem = new List<ChestListPageItem>();

    /// <summary>
    /// Records written here keep list index equal to location, since new records take index i or
    /// Count as their location.
    /// </summary>
    private List<ChestListLocalItem> listChestListLocalItem = new List<ChestListLocalItem>();
    public GameObject boxItem;

    public HomePlayManage homePlayManage;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    IEnumerator Timer()
    {
        while (true)
        {
            Debug.Log(TimeManager.DateTimeToStamp(System.DateTime.Now));
            yield return new WaitForSeconds(3f);
        }
    }

    private void OnEnable()
    {
        EventManager.AddListener(GameUIEvent.ChestListClickUnlock, ResetChestListBoxClickUnlock);
        EventManager.AddListener<ChestListPageItem>(GameUIEvent.ChestListOpenChest, OpenBoxSucceed);
        // Rebuilding on every enable makes the shown chests match saved data even if it changed
        // while the page was inactive.
        RefreshUi();
        EventManager.AddListener<Vector3, GameObject, ChestType>(GameUIEvent.OneBoxFly, GetBoxEvent);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener(GameUIEvent.ChestListClickUnlock, ResetChestListBoxClickUnlock);
        EventManager.RemoveListener<ChestListPageItem>(GameUIEvent.ChestListOpenChest, OpenBoxSucceed);
        EventManager.RemoveListener<Vector3, GameObject, ChestType>(GameUIEvent.OneBoxFly, GetBoxEvent);
    }

    /// <summary>
    /// 获得一个宝箱
    /// </summary>
    public void GetBoxEvent(Vector3 beginPos,GameObject item, ChestType type)
    {
        // Reloads saved records so slot choice uses stored state rather than the cached list.
        listChestListLocalItem = HomeViewChestListLocality.GetHomeViewChestListLocality();
        GameObject root = null;
        ChestListLocalItem chestListLocalItem = new ChestListLocalItem();
        chestListLocalItem.chestType = type;
        chestListLocalItem.beginCountdown = false;
        chestListLocalItem.beginTime = 0;
        chestListLocalItem.existBox = true;
        if (listChestListLocalItem.Count == 0)
        {// 创建第一个BoxRoot
            root = boxRoot[0];
            chestListLocalItem.location = 0;
            listChestListLocalItem.Add(chestListLocalItem);
        }
        else
        {// 不知道创建，看看有没有BoxRoot是空的，链表考虑后移
            // Reuses the lowest freed slot; the saved record at that index is overwritten with the
            // new chest.
            for (int i = 0; i < listChestListLocalItem.Count; i++)
            {
                if (!listChestListLocalItem[i].existBox)
                {// boxRoot是空的
                    root = boxRoot[i];
                    chestListLocalItem.location = i;
                    listChestListLocalItem[i] = chestListLocalItem;
                    break;
                }
                
            }
            // 没有上面代码的if中的任何情况，创建一个新的BoxRoot
            if (!root)
            {
                // Caps the list at four records and needs boxRoot to have an entry at that index;
                // with four records all holding chests, root stays null and nothing is saved or
                // created.
                if (listChestListLocalItem.Count < 4)
                {
                    root = boxRoot[listChestListLocalItem.Count];
                    chestListLocalItem.location = listChestListLocalItem.Count;
                    Debug.Log("重新获取更多宝箱：" + listChestListLocalItem.Count);
                    listChestListLocalItem.Add(chestListLocalItem);
                }
                
            }
        }
        // Saving and spawning happen only when a slot was found.
        if (root)
        {
            // 本地数据记录
            HomeViewChestListLocality.SetHomeViewChestListLocality(listChestListLocalItem);
            // 宝箱
            GameObject instanceBox = GameObject.Instantiate(boxItem, Vector3.zero, transform.rotation, root.transform);
            ChestListPageItem instanceClp = instanceBox.GetComponent<ChestListPageItem>();
            instanceBox.transform.localPosition = Vector3.zero;
            instanceClp.SetSelfData(chestListLocalItem);
            listChestListPageItem.Add(instanceClp);
            // 宝箱特效，放置
            instanceBox.SetActive(false);
            EffectManager.ShowOneFly(beginPos, root.transform.position, item, instanceBox);
            // 设置宝箱是否能被点击解锁
            bool exsitBeginCountdown = false;
            // Only the new chest's unlock button is set here; existing chests keep their current
            // button state.
            for (int i = 0; i < listChestListPageItem.Count; i++)
            {
                if (listChestListPageItem[i].GetBeginCountdown())
                {
                    exsitBeginCountdown = true;
                }
            }
            instanceClp.clickUnlockRoot.SetActive(!exsitBeginCountdown);
            
        }
    }

    /// <summary>
    /// 重置所有宝箱点击解锁按钮 
    /// </summary>
    void ResetChestListBoxClickUnlock()
    {
        for (int i = 0; i < listChestListPageItem.Count; i++)
        {
            listChestListPageItem[i].clickUnlockRoot.SetActive(false);
        }
    }
    
    /// <summary>
    /// 刷新宝箱栏的UI
    /// </summary>
    void RefreshUi()
    {
        // 初始化静态列表
        listChestListPageItem = new List<ChestListPageItem>();
        // 清空宝箱显示
        for (int i = 0; i < boxRoot.Count; i++)
        {
            CommonFunction.RemoveAllChildNode(boxRoot[i].transform);
        }
        // 加载缓存静态数据
        listChestListLocalItem = HomeViewChestListLocality.GetHomeViewChestListLocality();
        // 远程数据设置
        for (int i = 0; i < listChestListLocalItem.Count; i++)
        {
            if (listChestListLocalItem[i].existBox)
            {// 存在宝箱
                // The saved location picks the slot, so a record's location must be a valid
                // boxRoot index.
                Transform boxRootTrans = boxRoot[listChestListLocalItem[i].location].transform;
                GameObject instance = GameObject.Instantiate(boxItem, Vector3.zero, transform.rotation, boxRootTrans);
                instance.transform.localPosition = Vector3.zero;
                ChestListPageItem chestListPageItem = instance.GetComponent<ChestListPageItem>();
                chestListPageItem.SetSelfData(listChestListLocalItem[i]);
                listChestListPageItem.Add(chestListPageItem);
            }
        }
        // 设置宝箱打开解锁按钮
        RefreshChestList();
    }
    
    /// <summary>
    /// 设置打开解锁按钮
    /// </summary>
    void RefreshChestList()
    {
        // 所有可以打开解锁按钮的宝箱，如果此时没宝箱正在解锁，打开
        bool exsitBeginCountdown = false;
        // First pass hides every button and notes whether any chest is counting down; the second
        // pass shows all buttons only when none is.
        for (int i = 0; i < listChestListPageItem.Count; i++)
        {
            ChestListPageItem clp = listChestListPageItem[i];
            clp.clickUnlockRoot.SetActive(false);
            // 存在宝箱在解锁
            if (clp.GetBeginCountdown()){exsitBeginCountdown = true;}
        }
        // 设置每个宝箱是否具有点击解锁状态
        if (!exsitBeginCountdown)
        {
            for (int i = 0; i < listChestListPageItem.Count; i++)
            {
                listChestListPageItem[i].clickUnlockRoot.SetActive(true);
            }
        }

    }
    
    void OpenBoxSucceed(ChestListPageItem removeChestListPageItem)
    {
        // Removes the item from the in-memory list only; saved records are not changed here.
        listChestListPageItem.Remove(removeChestListPageItem);
        Debug.Log("移除ChestListPageItem成功");
        // 刷新整个宝箱界面
        RefreshChestList();
    }
}
