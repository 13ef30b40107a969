/*
 * Opens the dialog in chickenGameObject with tank entries, then loads the scene named in
 * SelfSceneManage.goScene behind a progress bar. Closing the dialog starts the load with
 * activation held back; Update drives the slider from load progress and, once loading stalls at
 * 0.9, fills the rest over time before allowing activation.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BridaRa.Dialog;
using Random = UnityEngine.Random;

public class MatchingScene : MonoBehaviour
{
    public Slider slider;
    private AsyncOperation mAsyncOperation;
    public TextMeshProUGUI percentText;
    public GameObject chickenGameObject;

    // Start is called before the first frame update
    void Start()
    {
        //进入页面 - 打开吃鸡页
        OpenChickView();
    }

    private void OpenChickView()
    {
        ChickMatchingItemData data = new ChickMatchingItemData();
        data.tankName = "tank1";
        data.nickname = "坦克1";
        ChickMatchingItemData data2 = new ChickMatchingItemData();
        data2.tankName = "tank2";
        data2.nickname = "坦克2";

        // Ten entries alternating between the same two data objects, each added five times.
        List<ChickMatchingItemData> chickDataList = new List<ChickMatchingItemData>();
        chickDataList.Add(data);
        chickDataList.Add(data2);
        chickDataList.Add(data);
        chickDataList.Add(data2);
        chickDataList.Add(data);
        chickDataList.Add(data2);
        chickDataList.Add(data);
        chickDataList.Add(data2);
        chickDataList.Add(data);
        chickDataList.Add(data2);
        
        // The close callback is the only place the load starts, so the bar stays idle until the
        // dialog closes.
        DialogManager.OpenDialogWithData(chickenGameObject, chickDataList, dialogBase => { StartCoroutine(LoadScene()); }, new DialogManager.Option()
        {
            showPopupAnim = false,
            hideBlackMask = false
        });
    }
    
    // Update is called once per frame
    void Update()
    {
        if (mAsyncOperation != null) UpdateSlider();
    }

    IEnumerator LoadScene()
    {
        mAsyncOperation = SceneManager.LoadSceneAsync(SelfSceneManage.goScene);
        // With activation held back, Unity reports progress no higher than 0.9 until
        // allowSceneActivation becomes true.
        mAsyncOperation.allowSceneActivation = false;
        
        yield return mAsyncOperation;
    }
    
    private void UpdateSlider()
    {
        float currentProgress = slider.value;
             
        // The slider clamps its value, so reaching 1 needs a maxValue of at least 1.
        if (slider.value >= 1)
        {
            mAsyncOperation.allowSceneActivation = true;
            percentText.text = 100 + "%";

            return;
        }

        if (slider.value >= 0.9f)
        {
            // Fills the last tenth by frame time: at 0.95 with a 0.02 s frame the bar shows 97%,
            // leaving about 0.03 s to go.
            slider.value += Time.deltaTime;
            currentProgress += Time.deltaTime;

            int showProgress = (int) Mathf.Floor(currentProgress * 100);
            percentText.text = showProgress + "%";
            return;
        }
        
        // Below 0.9 the bar mirrors load progress directly.
        slider.value = mAsyncOperation.progress;
        currentProgress = mAsyncOperation.progress;

        int finalProgress = (int) Mathf.Floor(currentProgress * 100);
        if (finalProgress >= 100)
        {
            finalProgress = 100;
        }
        percentText.text = finalProgress + "%";
    }
}
