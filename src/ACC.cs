/*
 * Turns the static hit counts kept by pro into an accuracy percentage, refreshed each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ACC : MonoBehaviour
{
    // 在Inspector面板中引用Text组件
    public Text scoreText;

    void Update()
    {
        scoreText.enabled = true;
        // 实时更新分数文本
        float P = pro.Perfect;
        float G = pro.Good;
        float M = pro.Miss;
        float total = P + G + M;
        if (total > 0)
        {
            // Good counts half: 8 Perfect, 2 Good, 0 Miss gives (8 + 1) / 10 = 90.00%.
            float acc = (P + G * 0.5f) / total;
            scoreText.text = (acc * 100).ToString("F2") + "%";
        }
    }
}
