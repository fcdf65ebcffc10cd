/*
 * Enum with three tooltip kinds, numbered implicitly 0 to 2.
 */
using UnityEngine;
using System.Xml.Serialization;

public enum TooltipType
{
    Completion,
    TimeLeft,
    GoldLeft
}
