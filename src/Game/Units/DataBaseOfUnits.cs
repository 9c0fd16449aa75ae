/*
 * Stores sprites, names and resource sets by unit id; lookups past the end fall back to the last
 * entry.
 */
using UnityEngine;

namespace Game.Units
{
    public class DataBaseOfUnits : MonoBehaviour
    {
        [SerializeField] private Sprite unknownUnit;
        [SerializeField] private Sprite[] db;
        [SerializeField] private string[] names;
        [SerializeField] private UnitResource[] resources;

        [System.Serializable]
        public class UnitResource
        {
            public Sprite[] apart;
            public Sprite union;
        }

        public Sprite UnknownUnit => unknownUnit;

        public Sprite GetUnit(int idUnit)
        {
            // With five sprites, id 3 returns db[3], while ids 4 and 9 both return db[4].
            if (idUnit + 1 < GetNumberOfUnits)
                return db[idUnit];
            else
                return db[GetNumberOfUnits - 1];
        }

        public string GetUnitName(int idUnit)
        {
            if (idUnit + 1 < GetNumberOfUnits)
                return names[idUnit];
            else
                return names[GetNumberOfUnits - 1];
        }

        public UnitResource GetUnitResource(int idUnit)
        {
            // Clamped at both ends, so id -1 gives the first set and an id past the end gives the
            // last.
            return resources[Mathf.Clamp(idUnit, 0, resources.Length - 1)];
        }

        /// <summary>
        /// Checks against the sprite count only, not against names or resources.
        /// </summary>
        public bool IsUnitExistInDataBase(int idUnit)
        {
            return idUnit >= 0 && idUnit < GetNumberOfUnits;
        }

        public int GetNumberOfUnits
        {
            get { return db.Length; }
        }
    }
}
