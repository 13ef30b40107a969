/*
 * Switches between the home view and its four subpages: opening a page hides this home object, and
 * closing it shows home again. The shared top data bar is visible on the home view and the shop
 * page, and hidden on the other three pages.
 */
using UnityEngine;
using BridaRa.Dialog;

public class HomeViewH : MonoBehaviour
{
  public GameObject shopPageGameObject;
  public GameObject trainingPageGameObject;
  public GameObject chipPageGameObject;
  public GameObject tankPageGameObject;
  public GameObject topDataRoot;
  public HomePlayManage homePlayManage;


  private void Start()
  {
    // A static flag on DialogManager, set once when this view first starts.
    DialogManager.isHorizontal = true;
  }

  public void TankPageClick()
  {
    // Runs before the page is shown, so the tank page opens with homePlayManage already updated.
    homePlayManage.RemoveTankSlide();
    OpenPageCloseHome(tankPageGameObject, false);
  }
  
  public void CloseTankPageClick()
  {
    ClosePageOpenHome(tankPageGameObject);
  }
  
  public void ShopPageClick()
  {
    OpenPageCloseHome(shopPageGameObject, true);
  }
  
  public void CloseShopPageClick()
  {
    ClosePageOpenHome(shopPageGameObject);
  }
  
  public void TrainingPageClick()
  {
    OpenPageCloseHome(trainingPageGameObject, false);
  }
  
  public void CloseTrainingPageClick()
  {
    ClosePageOpenHome(trainingPageGameObject);
  }
  
  public void ChipPageClick()
  {
    OpenPageCloseHome(chipPageGameObject, false);
  }
  
  public void CloseChipPageClick()
  {
    ClosePageOpenHome(chipPageGameObject);
  }
  
  private void OpenPageCloseHome(GameObject openGameObject, bool isShowTopData)
  {
    openGameObject.SetActive(true);
    // Deactivating this object does not end the current call, so the next line still runs.
    gameObject.SetActive(false);
    topDataRoot.SetActive(isShowTopData);
  }
  
  private void ClosePageOpenHome(GameObject openGameObject)
  {
    openGameObject.SetActive(false);
    gameObject.SetActive(true);
    topDataRoot.SetActive(true);
  }

  // Update is called once per frame
  void Update()
  {
    
  }
}
