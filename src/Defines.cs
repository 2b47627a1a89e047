/*
 * Holds shared static values on a MonoBehaviour: unsigned fields plus one int page count. None has
 * an initializer, so each reads as zero until assigned.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;


public class
Defines : MonoBehaviour
{




    /// <summary>
    /// Static fields belong to the type, so every component instance sees the same values.
    /// </summary>
    public static uint CheckMyNet;
    public static uint Heart;
    public static uint CheckHeart;
    public static uint CheckSystemTime;
    public static uint CheckBattery;
    public static uint CheckNetWorker;
    public static uint Face;
    public static uint HuPai;
    public static uint TableTime;
    public static uint InitAllCard;
    public static uint Shaizi;
    public static uint DissolutionRoom;
    public static uint Luckyw;
    public static int RecordNumPerPage;                   // 战绩每页数量
    public static uint Advertisement;
    public static uint BtnGroup;
    public static uint ChuPaiCheck;
    public static uint ZhuaMa;
    public static uint PlayBack;
}
