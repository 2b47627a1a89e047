/*
 * Plays the page-change sound through Lua whenever the sibling Toggle's value changes, both on and
 * off.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Toggle点击播放声音
/// </summary>
public class ToggleClickSound : MonoBehaviour
{
    void Awake () {
        Toggle _toggle = GetComponent<Toggle> ();
        // A toggle named exactly this gets no listener and stays silent.
        if (_toggle.name != "IndexBtnItem(Clone)")
        {
            _toggle.onValueChanged.AddListener(onPlayBtnSounds);
        }
    }

    //选中_toggle触发
    private void onPlayBtnSounds (bool arg0) {
        LuaManager.Instance.CallFunction("SoundManager.PlayComSound", "btnchangepage");
    }
}
