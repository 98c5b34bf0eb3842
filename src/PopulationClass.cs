/*
 * Six named social classes, numbered 0 to 5 in declaration order.
 */
using UnityEngine;

public enum PopulationClass
{
    EstabilishedMiddleClass,
    EmergingCosmopolitanClass,
    TraditionalWorkingClass,
    LocalConnectionsClass,
    ThreatenedClass,
    DestituteClass,
}
