/*
 * Serves one region's orbit definitions and planet placement targets, both assigned in the
 * inspector, by index. Both arrays must be non-empty, because every lookup can fall back to
 * element 0.
 */
using UnityEngine;

namespace Game.Space
{
    public class Region : MonoBehaviour
    {
        [SerializeField] private Orbit[] orbitArray;
        [SerializeField] private Transform[] planetTargets;

        public Vector3 GetPlanetPosition(int index)
        {
            // A negative index falls back to the first target.
            if (index < 0)
            {
                return planetTargets[0].position;
            }

            if (index < planetTargets.Length)
            {
                return planetTargets[index].position;
            }

            return planetTargets[index - 1].position;
        }

        /// <summary>
        /// Uses the same index handling as GetPlanetPosition, but returns the target's local scale.
        /// </summary>
        public Vector3 GetPlanetSize(int index)
        {
            if (index < 0)
            {
                return planetTargets[0].localScale;
            }

            if (index < planetTargets.Length)
            {
                return planetTargets[index].localScale;
            }

            return planetTargets[index - 1].localScale;
        }

        public int GetOrbitsCount()
        {
            return orbitArray.Length;
        }

        /// <summary>
        /// Clamps classId into the array. A negative id gives orbit 0 and an id past the end gives
        /// the last orbit; with 3 orbits, classId 7 returns orbitArray[2].
        /// </summary>
        public Orbit GetOrbitByClass(int classId)
        {
            if (classId < 0)
            {
                return orbitArray[0];
            }

            if (classId < orbitArray.Length)
            {
                return orbitArray[classId];
            }

            return orbitArray[orbitArray.Length - 1];
        }

        /// <summary>
        /// Shows or hides the whole region object, including its children.
        /// </summary>
        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
