using System;
using UnityEngine;
#if PC_SDK
using UnityEngine.UI;
#endif
using Random = UnityEngine.Random;

public class Gravity : MonoBehaviour
{
    public bool isReverseX = false; //X轴是否反转
    public bool isReverseY = false; //Y轴是否反转

    public float maxX;
    public float minX;
    public float maxY;
    public float minY;

    public float range; //陀螺仪变化的精度
    public float section; //陀螺仪变化范围值

    private Vector3 lastAttitude;
    private Vector3 attitude;
    private float meanX;
    private float meanY;

    public float speed; //速度

    private void Start()
    {
        maxX = 120;
        minX = -120;
        maxY = 0.1f;
        minY = -0.1f;
        range = 0.005f;
        section = 0.09f;
        speed = 2;

        lastAttitude = Vector3.zero;

        Input.gyro.enabled = true;
    }

    private void Update()
    {
        GravityMove();
    }

    /// <summary>
    /// 陀螺仪效果移动界面
    /// </summary>
    public void GravityMove()
    {
        if (transform == null)
        {
            return;
        }

        attitude = new Vector3(Input.gyro.attitude.x, Input.gyro.attitude.y, 0f);
        attitude.x = Tool(attitude.x, 1, -1);
        attitude.y = Tool(attitude.y, 1, -1);

        float x = transform.localPosition.x;
        float y = transform.localPosition.y;

        if (attitude.y < 0) //如果陀螺仪Y轴方向小于0，让对应的背景后移
        {
            if (Math.Abs(lastAttitude.y - attitude.y) >= range)
            {
                if (Math.Abs(lastAttitude.x - attitude.x) < Math.Abs(lastAttitude.y - attitude.y))
                {
                    float diffX = attitude.y - lastAttitude.y;
                    meanX = (maxX - minX) / section;
                    float moveX = diffX * meanX;
                    x = Tool(transform.localPosition.x + moveX, maxX, minX);
                    transform.localPosition = Vector3.Lerp(transform.localPosition,
                        new Vector3(x, transform.localPosition.y, transform.localPosition.z), Time.deltaTime * speed);
                }
            }

            if (Math.Abs(lastAttitude.x - attitude.x) >= range)
            {
                if (Math.Abs(lastAttitude.x - attitude.x) > 2 * Math.Abs(lastAttitude.y - attitude.y))
                {
                    float diffY = attitude.x - lastAttitude.x;
                    meanY = (maxY - minY) / section;
                    float moveY = diffY * meanY;
                    y = Tool(transform.localPosition.y + moveY, maxY, minY);
                    transform.localPosition = Vector3.Lerp(transform.localPosition,
                        new Vector3(transform.localPosition.x, y, transform.localPosition.z), Time.deltaTime * speed);
                }
            }

            lastAttitude = attitude;
        }
        else
        {
            if (Math.Abs(lastAttitude.x - attitude.x) >= range)
            {
                if (Math.Abs(lastAttitude.x - attitude.x) > Math.Abs(lastAttitude.y - attitude.y))
                {
                    float diffX = attitude.x - lastAttitude.x;
                    meanX = (maxX - minX) / section;
                    float moveX = diffX * meanX;
                    x = Tool(transform.localPosition.x + moveX, maxX, minX);
                    transform.localPosition = Vector3.Lerp(transform.localPosition,
                        new Vector3(x, transform.localPosition.y, transform.localPosition.z), Time.deltaTime * speed);
                }
            }

            if (Math.Abs(lastAttitude.y - attitude.y) >= range)
            {
                if (Math.Abs(lastAttitude.x - attitude.x) * 2 < Math.Abs(lastAttitude.y - attitude.y))
                {
                    float diffY = attitude.y - lastAttitude.y;
                    meanY = (maxY - minY) / section;
                    float moveY = diffY * meanY;
                    y = Tool(transform.localPosition.y + moveY, maxY, minY);
                    transform.localPosition = Vector3.Lerp(transform.localPosition,
                        new Vector3(transform.localPosition.x, y, transform.localPosition.z), Time.deltaTime * speed);
                }
            }

            lastAttitude = attitude;
        }
    }

    private void LateUpdate()
    {
    }

    /// <summary>
    /// 边界处理
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="max"></param>
    /// <param name="min"></param>
    /// <returns></returns>
    private float Tool(float origin, float max, float min)
    {
        float ret = origin;
        if (ret >= max)
        {
            ret = max;
        }
        else if (ret <= min)
        {
            ret = min;
        }

        return ret;
    }

    /// <summary>
    /// 贝塞尔曲线
    /// </summary>
    /// <param name="t"></param>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="p3"></param>
    /// <returns></returns>
    private Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 p = uuu * p0; //第一项
        p += 3 * uu * t * p1; //第二项
        p += 3 * u * tt * p2; //第三项
        p += ttt * p3; //第四项

        return p;
    }
}
