/*
 * Serializable value object that carries one integer action number.
 */
using UnityEngine;
using System;

[Serializable]
public class ActionVO
{
    public int actionNo;
}
