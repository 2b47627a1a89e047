/*
 * Fits a RectTransform and its children to the screen shape. Start caches the RectTransform, which
 * AndroidScreenAdaptive insets for notched screens. SceenAdaptionResotion resizes every direct
 * child to the reference height and to a width scaled by the real aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 屏幕适配挂载在 
/// 1、画布Content上，左右边距115.8px,
/// 2、NoUI下所有元素
/// </summary>
public class AdaptiveIphone : MonoBehaviour {
    private RectTransform _rect;
    private float screenWidth = 720;  //理论宽度
    private float screenHeight = 1280; //理论高度

    void Start() {
        _rect = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Android异形屏幕自动缩进 
    /// 1、UIPanel与NoUI操作
    /// </summary>
    /// <param name="isNotchEnable"></param>
    public void AndroidScreenAdaptive(bool isNotchEnable) {
        // Relies on Start having cached _rect. When the notch flag is set, the top and bottom
        // edges are pulled in by 46 units and the sides stay flush.
        if (isNotchEnable) {
            _rect.offsetMin = new Vector2(0, 46);
            _rect.offsetMax = new Vector2(0, -46);
        }
    }

    /// <summary>
    /// UI按照设置尺寸左右边缘截取长度
    /// </summary>
    public void SceenAdaptionResotion() {
        float realWidth = Screen.width;
        float realHeight = Screen.height;
        // 因为采用高度作为适配的基准,所以用实际高度换算
        float llWidth = screenHeight * realWidth / realHeight;
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).GetComponent<RectTransform>().sizeDelta = new Vector2(llWidth, screenHeight);
        }
    }
}
