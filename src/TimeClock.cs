/*
 * Runs delayed callbacks: a list of Clocker objects is ticked once per frame in Update, and any
 * clocker whose IsRetain is false after its tick is dropped. New either fires a zero-second
 * callback at once or appends a clocker, keyed by a generated number or by a caller keyword. The
 * other public methods find a clocker by keyword with a linear scan and act only on the first
 * match. None of them removes it; removal happens only in Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 计时器用于执行回调时机
/// </summary>
public class TimeClock : SingletonMono<TimeClock> {
    /// <summary>
    /// Pre-incremented before use, so unnamed clockers get the keywords "1", "2" and so on; New
    /// does not return that keyword to the caller.
    /// </summary>
    private uint mUnnamedTimeClock = 0;

    private List<Clocker> mClockers = new List<Clocker>();

    private void Update()
    {
        //逆向结构 方便执行完移除
        for (int i = this.mClockers.Count - 1; i >= 0; i--) {
            this.mClockers[i].Update();
            //当clocker没有IsRetain 从列表移除 
            if (!this.mClockers[i].IsRetain) {
                this.mClockers[i] = null;
                this.mClockers.RemoveAt (i);
            }
        }
    }

    /// <summary>
    /// 创建计时器 传入 时间 以及对应的回调
    /// </summary>
    /// <param name="second"></param>
    /// <param name="endCallback"></param>
    public void New (float second, UnityAction endCallback) {
        // Exactly zero creates no clocker, and the callback runs synchronously inside this call.
        // Any other value, negative included, creates a clocker.
        if (second == 0) {
            if (endCallback != null) {
                endCallback ();
            }

            return;
        }

        Clocker _clocker = new Clocker (
            (++this.mUnnamedTimeClock).ToString (),
            second,
            endCallback);

        //添加到列表
        this.mClockers.Add (_clocker);
    }

    /// <summary>
    /// 创建命名的计时器
    /// </summary>
    /// <param name="keyword"></param>
    /// <param name="second"></param>
    /// <param name="endCallback"></param>
    /// <param name="isLoop"></param>
    /// <param name="loopCallback"></param>
    /// <param name="totalLoopCount"></param>
    /// <param name="loopTime"></param>
    public void New (string keyword, float second, UnityAction endCallback,
        bool isLoop = false,
        UnityAction<ulong> loopCallback = null,
        ulong totalLoopCount = 0,
        float loopTime = 1f) {
        // A retained clocker with the same keyword makes this call a no-op and keeps its old
        // settings. A non-retained match does not block, so two entries can share the keyword
        // until an Update drops the old one.
        for (int i = 0, len = this.mClockers.Count; i < len; i++) {
            if (keyword == this.mClockers[i].Keyword && this.mClockers[i].IsRetain)
            {
                return;
            }
        }
        //创建clocker
        Clocker _clocker = new Clocker (keyword, second, endCallback, isLoop, loopCallback, totalLoopCount, loopTime);
        //添加到管理列表
        this.mClockers.Add (_clocker);
    }

    /// <summary>
    /// 取消计时器
    /// executeEndCallback 取消时是否执行回调
    /// </summary>
    /// <param name="keyword"></param>
    /// <param name="executeEndCallback"></param>
    /// <returns></returns>
    public bool Cancel (string keyword, bool executeEndCallback = false) {
        //清除列表里面的对应key
        for (int i = this.mClockers.Count-1; i >= 0; i--) {
            if (keyword == this.mClockers[i].Keyword)
            {
                if (executeEndCallback)
                {
                    this.mClockers[i].End();
                }
                else
                {
                    this.mClockers[i].Cancel();
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判断是否包含keyword的clocker
    /// </summary>
    /// <param name="keyword"></param>
    /// <returns></returns>
    public bool Contains(string keyword)
    {
        // Matches regardless of IsRetain; CheckClock gives the same answer by scanning from the
        // front.
        for (int i = this.mClockers.Count - 1; i >= 0; i--)
        {
            if (keyword == this.mClockers[i].Keyword)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 暂停计时器
    /// </summary>
    /// <param name="keyword"></param>
    public void Pause (string keyword) {
        for (int i = 0, len = this.mClockers.Count; i < len; i++) {
            if (keyword == this.mClockers[i].Keyword) {
                this.mClockers[i].Pause();
                return;
            }
        }
    }

    /// <summary>
    /// 暂停后 继续计时
    /// </summary>
    /// <param name="keyword"></param>
    public void Continue (string keyword) {
        for (int i = 0, len = this.mClockers.Count; i < len; i++) {
            if (keyword == this.mClockers[i].Keyword) {
                this.mClockers[i].Continue();
                return;
            }
        }
    }

    /// <summary>
    /// 重置计时时间
    /// </summary>
    public void ResetTime(string keyword, float time)
    {
        for (int i = 0, len = this.mClockers.Count; i < len; i++)
        {
            if (keyword == this.mClockers[i].Keyword)
            {
                // Sets RunningSecond on the first match only; an unknown keyword does nothing.
                this.mClockers[i].RunningSecond = time;
                return;
            }
        }
    }

    /// <summary>
    /// 获取剩余时间
    /// </summary>
    /// <param name="keyword"></param>
    public float GetRemainTime(string keyword)
    {
        for (int i = 0, len = this.mClockers.Count; i < len; i++)
        {
            if (keyword == this.mClockers[i].Keyword)
            {
                return this.mClockers[i].RemainTime;
            }
        }
        // Also returned for an unknown keyword, so a missing timer reads the same as one with no
        // time left.
        return 0f;
    }
    /// <summary>
    /// 检测是否存在对应关键字的计时器
    /// </summary>
    /// <param name="keyword"></param>
    /// <returns></returns>
    public bool CheckClock(string keyword)
    {
        for (int i = 0, len = this.mClockers.Count; i < len; i++)
        {
            if (keyword == this.mClockers[i].Keyword)
            {
                return true;
            }
        }
        return false;
    }
}
