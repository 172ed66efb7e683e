/*
 * Keeps the static offs value, which write adds to the music start time, in step with a slider and
 * shows it to two decimals.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Offset : MonoBehaviour
{
    // 引用Slider组件
    public Slider slider;
    public Text valueText;
    public static double offs;
    void Start()
    {
        // Reset on every Start, so the slider is set back to 0 as well.
        offs = 0;
        // 更新滑块值显示
        UpdateSliderValue();

    }

    // 滑块值改变时调用
    public void OnSliderValueChanged()
    {
        offs = slider.value;
        // 更新滑块值显示
        UpdateSliderValue();
    }

    // 更新滑块值显示
    void UpdateSliderValue()
    {
        slider.value = (float)offs;
        valueText.text = offs.ToString("0.00");
    }
    void Update()
    {
        // Polling here picks up slider moves even when OnSliderValueChanged is not hooked to the
        // slider's event.
        if(slider.value != offs)
        {
            offs = slider.value;
            UpdateSliderValue();
        }
    }
}
