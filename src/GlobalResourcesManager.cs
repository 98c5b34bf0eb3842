/*
 * Shared store of the player's money and nation response, read and changed by other components.
 */
using System;
using Assets.Scripts.Managers;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

class GlobalResourcesManager : MonoBehaviour
{
    public int CurrentMoney;
    public int NationResponse;
}
