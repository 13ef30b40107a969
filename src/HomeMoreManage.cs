using UnityEngine;
using BridaRa;

//更多界面
public class HomeMoreManage : PanelInstance
{

}
