/*
 * Drains a 1000-point test boss at 50 points a second across 10 bars of 100 each, feeding
 * BossLifebar the fill of the current bar and its layer count.
 */
using UnityEngine;

/**
 * BossLifebar组件的测试脚本
 */
public class TestBossLifebar : MonoBehaviour
{
    // boss血量数值状态 
    public BossLifebar bossLifeBar;

    // boss总的血量
    private float _sumBlood = 1000;

    // boss的血量条数
    private int _bloodNumber = 10;

    // 每条血量的值
    private float _everyBlood = 100;

    // 伤害的速度
    private float _speed = 50;

    // 是否开始扣血
    private bool _isBegin = true;

    private void Start()
    {
        bossLifeBar.residueLifeBar = _bloodNumber;
        bossLifeBar.levelLabel.text = "X" + _bloodNumber;
        _everyBlood = _sumBlood / _bloodNumber;
    }

    // Update is called once per frame
    private void Update()
    {
        if (_isBegin)
        {
            // 没耗尽之前，一直执行每帧刷新
            _sumBlood -= _speed * Time.deltaTime;
            if (_sumBlood <= 0)
            {
                _sumBlood = 0;
                _isBegin = false;
            }

            // 刷新血条数据
            var bloodRatio = _sumBlood / _everyBlood;
            _bloodNumber = Mathf.FloorToInt(bloodRatio);
            var progress = bloodRatio - _bloodNumber;
            if (_bloodNumber <= 0)
            {
                _bloodNumber = 0;
            }

            // Example: 950 left gives ratio 9.5, floor 9, fill 0.5 and layer 10; at 899 the layer
            // drops to 9 with fill 0.99, which makes BossLifebar swap sprites.
            bossLifeBar.RefreshProgressBar(progress, _bloodNumber + 1);
        }
    }
}
