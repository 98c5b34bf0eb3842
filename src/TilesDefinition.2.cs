/*
 * Serializable prefab references, one controller prefab for each tile type other than None,
 * assignable from the Unity inspector.
 */
using Assets.Scripts.Entities.Map;
using System;
using UnityEngine;

[Serializable]
public partial class TilesDefinition
{
    public CityController CityPrefab;
    public FieldController FieldPrefab;
    public ForestController ForestPrefab;
    public MeadowController MeadowPrefab;
    public VillageController VillagePrefab;
    public WaterController WaterPrefab;
}
