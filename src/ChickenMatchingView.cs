/*
 * Fills up to ten item slots one at a time, in random order and after random waits, from the list
 * passed in as dialog data. When all are filled it shows the success text and closes a second
 * later. Start reads the data and InitItem builds the empty slots. Update counts _fillDt down and
 * calls FillItem, which shows one entry and then either schedules the next wait through NextItem
 * or calls MatchingEnd once no slot is empty. A MatchingEnd event also starts the close.
 */
using UnityEngine;
using DG.Tweening;
using BridaRa.Dialog;
using System.Collections;
using TMPro;
using System.Collections.Generic;

public class ChickenMatchingView : DialogBase
{
    private List<ChickMatchingItemData> _chickMatchingList = new List<ChickMatchingItemData>();
    public TextMeshProUGUI matchingLabel;
    public GameObject itemRoot1;
    public GameObject itemRoot2;
    public GameObject itemPrefab;
    private int _itemNumber;
    private List<MatchingItem> _matchingItemList = new List<MatchingItem>();
    public float matchIntervalMin = 0.1f;
    public float matchIntervalMax = 0.25f;
    private float _fillDt;
    private List<int> _emptySlots = new List<int>();

    void Start()
    {
        if (matchingLabel)
        {
            matchingLabel.text = "匹配中";
        }

        // With no data no slots are made, so Update never fills anything.
        _chickMatchingList = GetData<List<ChickMatchingItemData>>();

        if (_chickMatchingList == null)
        {
            return;
        }
        InitItem();
    }

    void InitItem()
    {
        CommonFunction.RemoveAllChildNode(itemRoot1.transform);
        CommonFunction.RemoveAllChildNode(itemRoot2.transform);

        _itemNumber = _chickMatchingList.Count;

        // Only the first ten entries are shown. Slots 0 to 4 go under itemRoot1 and slots 5 to 9
        // under itemRoot2.
        if (_itemNumber >= 10)
        {
            _itemNumber = 10;
        }

        for (int i = 0; i < _itemNumber; i++)
        {
            GameObject root = itemRoot1;

            if (i >= 5)
            {
                root = itemRoot2;
            }
            // _emptySlots holds the indices of the slots not yet filled. Slot i shows data entry i.
            _emptySlots.Add(i);

            GameObject item = Instantiate(itemPrefab, Vector3.zero, this.transform.rotation, root.transform);
            _matchingItemList.Add(item.GetComponent<MatchingItem>());
        }
    }

    void FillItem()
    {
        // A random position among the empty slots gives a random fill order. Removing by value is
        // enough because each index appears in the list once.
        int index = Random.Range(0, _emptySlots.Count);
        int itemIndex = _emptySlots[index];
        MatchingItem matchingItem = _matchingItemList[itemIndex];
        _emptySlots.Remove(itemIndex);
        string tankName = _chickMatchingList[itemIndex].tankName;
        string nickName = _chickMatchingList[itemIndex].nickname;

        matchingItem.SetData(tankName, nickName);

        if (_emptySlots.Count > 0)
        {
            NextItem();
        } else
        {
            MatchingEnd();
        }
    }

    void NextItem()
    {
        // Example: with 0.1 and 0.25, a roll of 0.4 gives a wait of 0.1 + 0.4 × 0.15 = 0.16
        // seconds.
        _fillDt = matchIntervalMin + Random.Range(0, 1f) * (matchIntervalMax - matchIntervalMin);
    }

    private void OnEnable()
    {
        BridaRa.EventManager.AddListener(GameUIEvent.MatchingEnd, MatchingEnd);
    }

    private void OnDisable()
    {
        BridaRa.EventManager.RemoveListener(GameUIEvent.MatchingEnd, MatchingEnd);
    }

    private void MatchingEnd()
    {
        if (matchingLabel)
        {
            matchingLabel.text = "匹配成功";
        }
        
        StartCoroutine(Countdown());
    }

    IEnumerator Countdown()
    {
        yield return new WaitForSeconds(1f);
        CloseView();
    }

    void Update()
    {
        // _fillDt starts at 0, so the first slot fills on the first frame that has slots.
        if (_emptySlots.Count > 0)
        {
            _fillDt = _fillDt - Time.deltaTime;

            if (_fillDt <= 0)
            {
                FillItem();
            }
        }
    }
}
