/*
 * Hands out crates that are not busy and instantiates a new one under this object when all are
 * busy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Space
{
    public class SpaceObjectsPool : MonoBehaviour
    {
        [SerializeField] private SpaceCrate cratePrefab;

        private List<SpaceCrate> cratePool = new List<SpaceCrate>();

        /// <summary>
        /// A crate is reissued until SetTarget is called on it, because only SetTarget makes it
        /// busy.
        /// </summary>
        public SpaceCrate GetCrate()
        {
            for (int i = 0; i < cratePool.Count; i++)
            {
                if (!cratePool[i].IsBusy)
                    return cratePool[i];
            }

            return CreateCrate();
        }

        private SpaceCrate CreateCrate()
        {
            SpaceCrate crate = Instantiate(cratePrefab, Vector3.zero, Quaternion.identity, transform);
            cratePool.Add(crate);
            return crate;
        }
    }
}
