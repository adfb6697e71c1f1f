/*
 * Declares the callback type that receives each CSV line's index and fields.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenvorix;

public delegate void CsvLineParser(int LineIdx, List<string> arr);
