/*
 * When the attached canvas rect is shorter than 1280 units, this switches its CanvasScaler to
 * match height fully.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 屏幕适配 挂载在UIPanel的Content上
/// </summary>
public class AdaptiveScreen : MonoBehaviour {
    void Start() {
        RectTransform rect = GetComponent<RectTransform>();
        if (rect.rect.height < 1280) {
            CanvasScaler canvas = GetComponent<CanvasScaler>();
            canvas.matchWidthOrHeight = 1;
        }
    }
}
