// Part of the working replacement of the DOTween tween library: the DOTweenPath component (its waypoints).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Waypoints set on the object, read by scripts that tween along them.</summary>
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
    }
}
