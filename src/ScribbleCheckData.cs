/*
 * Asset that holds a grid size and a list of points, with no logic.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class ScribbleCheckData : ScriptableObject
{
    public Vector2 gridSize;
    public List<Vector2> checkPoints;
}
