/*
 * Draws the active region's orbits as rings of dash sprites and places that region's planets.
 * SetRegionIndex selects a region, positions and refreshes planets 0 through i, hides the old
 * dashes and redraws. FixedUpdate then redraws every physics step. Before drawing, InitializeOrbit
 * grows the shared dash lists to fit. OrbitalFunction turns an orbit class and an angle in degrees
 * into a point on the active region's ellipse; SpaceController passes it to shuttles so they can
 * follow the same path. Initialize must run first so that planet 0 follows the player's current
 * location.
 */
using System.Collections.Generic;
using CoreScripts.PlayerData;
using Game.Planets;
using UI.Popups.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Space
{
    public class RegionController : MonoBehaviour
    {
        [SerializeField] Region[] regions;
        [SerializeField] SpriteRenderer orbitDashPrefab;
        [SerializeField] PlanetObject[] planets;
        [SerializeField] private Transform stopSign;

        [SerializeField] private GameScenePopupController guiController;

        /// <summary>
        /// The outer list is indexed by orbit class and each inner list by dash number. The lists
        /// are grown lazily, never shrunk, and reused across regions, so a region with fewer dashes
        /// leaves the extra ones hidden.
        /// </summary>
        List<List<SpriteRenderer>> orbitDashes;

        private int index;

        public void Initialize()
        {
            // Planet 0 always shows the player's current location, and the handler below keeps it
            // in sync when the location changes.
            planets[0].IdPlanet = PlayerData.DataSpace.GetIdActualLocation;
            SetRegionIndex(0);
            PlayerData.DataSpace.LocationChangedEvent += () =>
            {
                planets[0].IdPlanet = PlayerData.DataSpace.GetIdActualLocation;
                planets[0].Refresh(PlayerData.DataSpace.GetIdActualLocation);
            };
        }

        /// <summary>
        /// Tops up each orbit's list to the region's dash count, so the call on every physics step
        /// adds nothing once each orbit has enough. New dashes stay hidden until DrawOrbit places
        /// them.
        /// </summary>
        private void InitializeOrbit()
        {
            int orbitCount = regions[index].GetOrbitsCount();
            if (orbitDashes == null)
                orbitDashes = new List<List<SpriteRenderer>>();
            for (int i = 0; i < orbitCount; i++)
            {
                // A list is added when i reaches the current count, so list i exists before dashes
                // are appended to it.
                if (i == orbitDashes.Count)
                    orbitDashes.Add(new List<SpriteRenderer>());
                int dashCount = regions[index].GetOrbitByClass(i).DashCount;
                for (int j = orbitDashes[i].Count; j < dashCount; j++)
                {
                    orbitDashes[i].Add(Instantiate(orbitDashPrefab, Vector3.zero, Quaternion.identity, transform));
                    orbitDashes[i][j].gameObject.SetActive(false);
                }
            }
        }

        private void FixedUpdate()
        {
            DrawOrbit();
        }

        private void DrawOrbit()
        {
            InitializeOrbit();

            // The stop sign copies the placement of orbit 0's end point.
            stopSign.localPosition = regions[index].GetOrbitByClass(0).EndPoint.localPosition;
            stopSign.localScale = regions[index].GetOrbitByClass(0).EndPoint.localScale;
            for (int i = 0; i < regions[index].GetOrbitsCount(); i++)
            {

                for (int j = 0; j < regions[index].GetOrbitByClass(i).DashCount; j++)
                {
                    // Dashes are spaced evenly around 360 degrees. With DashCount 36 the step is
                    // 10 degrees, so dash 3 sits at 30.
                    Vector3 nowPoint = OrbitalFunction(i, j * (360f / regions[index].GetOrbitByClass(i).DashCount));
                    // A point one degree earlier gives the tangent direction used for the dash's
                    // rotation.
                    Vector3 lastPoint = OrbitalFunction(i, j * (360f / regions[index].GetOrbitByClass(i).DashCount) - 1);

                    // The 0.2 z offset is applied before the direction is taken, but direction.z
                    // is zeroed, so the offset never affects the rotation.
                    nowPoint.z += 0.2f;
                    Vector3 direction = nowPoint - lastPoint;
                    direction.z = 0;
                    float angle = Vector3.SignedAngle(Vector3.right, direction, Vector3.forward);

                    orbitDashes[i][j].transform.localPosition = nowPoint;
                    orbitDashes[i][j].transform.localRotation = Quaternion.Euler(0, 0, angle);
                    orbitDashes[i][j].gameObject.SetActive(true);
                    // The colour choice uses the dash's base angle, before Shift is added. With 36
                    // dashes, j 0 to 18 (0 to 180 degrees) get the front colour and j 19 to 35
                    // (190 degrees and up) get the back colour.
                    if (j * (360f / regions[index].GetOrbitByClass(i).DashCount) < 185)
                    {
                        orbitDashes[i][j].color = regions[index].GetOrbitByClass(i).FrontOrbitColor;
                    }
                    else
                    {
                        orbitDashes[i][j].color = regions[index].GetOrbitByClass(i).BackOrbitColor;
                    }
                }
            }

        }

        public Vector3 GetEarthPosition()
        {
            // Gives angle 0 on orbit 0, flattened to z 0, which SpaceController uses as the spot
            // for the lap-reward money effect.
            Vector3 nowPoint = OrbitalFunction(0, 0);
            nowPoint.z = 0;
            return nowPoint;
        }

        public void SetRegionIndex(int i)
        {
            // Region i shows planets 0 to i, so the planets array needs at least as many entries
            // as there are regions. An index past the last region is ignored. Dashes of the last
            // region are hidden; DrawOrbit shows those of the new one.
            if (i < regions.Length)
            {
                index = i;
                orbitDashes?.ForEach(dashes => dashes.ForEach(dash => dash.gameObject.SetActive(false)));
                for (int j = 0; j < index + 1; j++)
                {
                    planets[j].Init(guiController);
                    planets[j].gameObject.SetActive(true);
                    planets[j].transform.position = regions[index].GetPlanetPosition(j);
                    planets[j].transform.localScale = regions[index].GetPlanetSize(j);
                    // Planet 0 is refreshed with the current location id; every other planet is
                    // refreshed with its own index.
                    planets[j].Refresh(j == 0 ? PlayerData.DataSpace.GetIdActualLocation : j);
                }
                // Drawing here shows the new region at once instead of waiting for the next
                // physics step.
                DrawOrbit();
            }
        }

        public Transform GetContainer()
        {
            return transform;
        }

        /// <summary>
        /// Get target position in orbit by time
        /// </summary>
        /// <param name="classId">Class Id</param>
        /// <param name="t">Time</param>
        /// <returns>Vector3 position in orbit</returns>
        public Vector3 OrbitalFunction(int classId, float t)
        {
            if (index < regions.Length)
            {
                Orbit orbit = regions[index].GetOrbitByClass(classId);
                // Shift is added in degrees before the conversion to radians, and Phase is added
                // in radians after it.
                t = t + orbit.Shift;
                float value = t * Mathf.PI / 180f + orbit.Phase;
                float px = orbit.MinR * orbit.MinR * Mathf.Cos(value) * Mathf.Cos(value);
                float py = orbit.MaxR * orbit.MaxR * Mathf.Sin(value) * Mathf.Sin(value);
                // This is the polar form of an ellipse. With MinR 2 and MaxR 4, value 0 gives r =
                // 8/2 = 4 and value π/2 gives r = 8/4 = 2. Phase only changes the angle fed to
                // this radius, which turns the ellipse's long axis.
                float r = orbit.MinR * orbit.MaxR / Mathf.Sqrt(px + py);
                // The vector (r, 0, 0) is rotated by t degrees about z and then offset by the
                // orbit's Origin.
                Vector3 position = Quaternion.Euler(0f, 0f, t) * new Vector3(r, 0f, 0f);
                return orbit.Origin + position;
            }

            return Vector3.zero;
        }
    }
}
