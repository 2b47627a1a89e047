/*
 * Once enabled with a positive destroyTime, the object removes itself after that delay. It is
 * destroyed directly when isDestroy is set, and otherwise handed back to the object pool if the
 * pool holds its name.
 */
using UnityEngine;
using System.Collections;

//游戏物体自动摧毁脚本
public class EDestroy : MonoBehaviour
{
    public float destroyTime;       //自动摧毁时间
    public bool isDestroy = false;             //判断是否销毁对象池中的物体 true直接销毁

    void OnEnable()
    {
        if (destroyTime > 0)
        {
            DoDestroy();
        }
    }
    void DoDestroy()
    {
        if (isDestroy)
        {
            Destroy(this.gameObject, destroyTime);
        }
        else
        {
            StartCoroutine(IEDestroy());
        }
    }

    IEnumerator IEDestroy()//自动摧毁(对象池重用机制（多次使用的物体做成对象池）)
    {
        yield return new WaitForSeconds(destroyTime);
        // Without a pool the object is only deactivated. If the pool lacks its name, it is
        // destroyed after an extra random wait of 0.02 to 0.5 seconds.
        if (_ObjectPool.Main)
        {
            if (_ObjectPool.Main.Contains(gameObject.name))
            {
                _ObjectPool.Main.RetrunObject(gameObject);//回收对象
            }
            else
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.5f));
                Destroy(this.gameObject);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
