/*
 * Pooled record pairing a SoundInfo with the Time.time at which SoundManager reclaims it.
 */
using UnityEngine;
using System;

public class SoundRemove : IDisposable, IPooledObjSupporter
{
    public SoundInfo soundInfo;
    public float RemoveTime;

    public void Dispose()
    {
    }

    public void Reset()
    {
        soundInfo = null;
        RemoveTime = 0;
    }
}
