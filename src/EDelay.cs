/*
 * Each time this object is enabled, every configured object is switched off and then switched back
 * on after its own delay, each by a separate coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject 延迟 开启
/// </summary>
public class EDelay : MonoBehaviour {
    void OnEnable() {
        if (GameObjectParams != null) {
            foreach (var item in GameObjectParams) {
                if (item != null && item.go) {
                    item.go.SetActive(false);
                    StartCoroutine(IDelay(item));
                }
            }
        }
    }
    IEnumerator<WaitForSeconds> IDelay(GameObjectParam param) {
        // A delay of zero or less, including the default -1, reactivates the object at once,
        // inside the StartCoroutine call.
        if (param.delayTime > 0)
            yield return new WaitForSeconds(param.delayTime);
        if (param.go)
            param.go.SetActive(true);
    }

    [System.Serializable]
    public class GameObjectParam {
        public GameObject go;
        public float delayTime = -1;
    }
    public GameObjectParam[] GameObjectParams;
}
