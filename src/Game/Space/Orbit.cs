using System;
using UnityEngine;

namespace Game.Space
{
    /// <summary>
    /// One orbit of a region: an ellipse of radii MinR and MaxR around Origin, turned by Shift
    /// (degrees) and Phase (radians), drawn with DashCount dashes.
    /// </summary>
    [Serializable]
    public class Orbit
    {
        public int DashCount;
        public Transform EndPoint;
        public Color FrontOrbitColor;
        public Color BackOrbitColor;
        public float Shift;
        public float Phase;
        public float MinR;
        public float MaxR;
        public Vector3 Origin;
    }
}
