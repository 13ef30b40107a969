/*
 * Shows the tips text in a dialog when its button is clicked. It raises onLoadPause with true
 * before the dialog opens and with false from the dialog's callback, so listeners can pause while
 * the notice is up.
 */
using UnityEngine;
using UnityEngine.Events;

public class AgeLimitTips : MonoBehaviour
{
    public string tips = "本游戏是一款趣味射击闯关类游戏，适用于年满12周岁及以上的用户，建议未成年人在家长监护下使用游戏产品。\n本游戏以坦克大战为背景，围绕击退敌军，拯救家园的剧情展开，（，游戏玩法基于一定难度的肢体操作，鼓励玩家通过思考和训练达成目标，游戏中 没有基于文字和语音的陌生人社交系统。\n本游戏中有用户实名认证系统，认证为未成年人的用户将接受以下管理\n游戏中无收费内容。未成年人用户仅可在周五、周六、周日和法定节假日的20至21时进入游戏\n本游戏以策略战斗为主题，鼓励玩家通过搭配合理搭配阵容，不断挑战更高难度关卡，通过自己的努力，获取更好成就，增强用户自信心。";
    public string title = "适龄提示";
    public string buttonLabel = "确定";
    public UnityEvent<bool> onLoadPause = new UnityEvent<bool>();
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    public void onClick()
    {
        onLoadPause?.Invoke(true);
        // Title and button label come from public fields, so the inspector can replace the
        // defaults per scene.
        CustomDialog.Show(new CustomDialogData(tips,()=>
        {
            onLoadPause?.Invoke(false);
        })
        {
            title = title,
            buttonLabel = buttonLabel
        });
    }
}
