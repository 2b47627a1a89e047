/*
 * Checks the particle systems under its object each frame. Once all have stopped, it runs the
 * optional callback and, unless isLoop is set, destroys the object.
 */
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour
{
    ParticleSystem[] particleSystems;

    private System.Action callBack;
    public bool isLoop = false;
    void Start()
    {
        particleSystems = this.GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        bool isStop = true;
        int num = 0;
        // Stopped once every system has stopped.
        for (int i = 0; i < particleSystems.Length; i++)
        {
            if (particleSystems[i].isStopped == true)
            {
                num += 1;
            }
            // Only the final pass's comparison survives the loop. An object with no particle
            // systems counts as stopped on the first frame.
            if (num == particleSystems.Length)
            {
                isStop = true;
            }
            else
            {
                isStop = false;
            }
        }
        if (isStop)
        {
            if (callBack != null)
            {
                callBack();
            }
            if (isLoop == false)
            {
                Destroy(this.gameObject);
            }
        }
    }
    public void SetCallBack(System.Action _callBack)
    {
        callBack = _callBack;
    }
}
