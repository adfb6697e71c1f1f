/*
 * Plain data holder for one card's position, type, value, colour, name and camp.
 */
using UnityEngine;
using FenvorixClient;
using Fenvorix;

public class BaseCardInfo
{
    public Vector3 pos;
    public int cdType;
    public int cardValue;
    public int cardColor;
    public string cardValueName;
    public MonsterCamp camp;
};
