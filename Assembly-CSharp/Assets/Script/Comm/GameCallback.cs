/*
 * Declares the callback type for a choose button, taking one int.
 */
using UnityEngine;

public delegate void OnChooseBtnDelegate(int i);
