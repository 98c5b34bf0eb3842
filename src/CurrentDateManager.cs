/*
 * Converts level time into a day counter that starts at 1.
 */
using UnityEngine;

class CurrentDateManager : MonoBehaviour
{
    public const float DayLength = 2.0f;

    /// <summary>
    /// With DayLength 2, a time of 5.9 s gives 1 + (int)2.95 = 3.
    /// </summary>
    public int CurrentDay => 1 + (int)(Time.timeSinceLevelLoad / DayLength);
}
