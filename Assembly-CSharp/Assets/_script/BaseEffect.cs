/*
 * Empty subclass of BasePrefab that adds no members of its own.
 */
using UnityEngine;

public class BaseEffect : BasePrefab {
}
