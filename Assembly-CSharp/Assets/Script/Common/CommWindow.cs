/*
 * Home screen forms, with Null as zero and the rest counting upward.
 */
using UnityEngine;

public enum HomeForm
{
    Null = 0,
    Castle,
    Quest,
    Rank,
    Shop,
    Gift,
}
