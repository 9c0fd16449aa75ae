/*
 * Moves a shuttle along an orbit function of its class and a parameter t, where 360 units of t
 * make one lap. Launch places and activates it, and LateUpdate advances t, updates saved progress
 * and turns the sprite toward its direction of travel. At the half-lap and full-lap points it
 * pauses itself and raises an event, and the listener must call SetCanMove(true) for it to go on.
 * Stop frees the shuttle and stops any crate attached by SetCrate.
 */
using System;
using CoreScripts;
using CoreScripts.PlayerData.SaveModels.GameItems;
using UnityEngine;

namespace Game.Space
{
    public class SpaceShuttle : MonoBehaviour
    {
        [SerializeField] private Units.DataBaseOfUnits spriteDB;
        [SerializeField] private SpriteRenderer renderer;

        private Func<int, float, Vector3> orbitalFuncion;
        private ShuttleGameUnitData shuttleInfo;
        private float orbitalSpeed;
        private Vector3 lastPosition;

        private float t;
        private float lastLap;
        private bool doneHalf;
        private bool canMove = true;

        private SpaceCrate crate;

        /// <summary>
        /// Caps the speed factor at 2: a SpeedTrueValue of 3 gives 2, and 1.5 stays 1.5.
        /// </summary>
        public static float SpeedMultiplier
        {
            get
            {
                if (SpeedTrueValue < 2f)
                    return SpeedTrueValue;
                else
                    return 2f;
            }
        }

        public static float SpeedTrueValue = 1f;

        public event Action<SpaceShuttle> OnLapFinished;
        public event Action<SpaceShuttle> OnHalfLapFinished;
        public bool IsBusy { get; private set; }

        public ShuttleGameUnitData GetShuttleData()
        {
            return shuttleInfo;
        }

        public int GetLevel()
        {
            return shuttleInfo.GetId;
        }

        public void Launch(ShuttleGameUnitData info, Func<int, float, Vector3> orbitalFuncion)
        {
            IsBusy = true;
            doneHalf = false;
            canMove = true;
            this.shuttleInfo = info;
            this.orbitalFuncion = orbitalFuncion;
            this.orbitalSpeed = Balance.GetOrbitalSpeed(info.GetId);
            this.renderer.sprite = spriteDB.GetUnit(info.GetId);
            // Starting at 30 means the first half-lap event fires once t passes 170 and the first
            // lap event fires at 360, because lastLap is zero after Stop.
            this.t = 30;
            transform.localPosition = orbitalFuncion(info.ShuttleClass, t);
            gameObject.SetActive(true);
            info.CurrentProgress = 0;
        }

        public void SetCrate(SpaceCrate crate)
        {
            this.crate = crate;
        }


        public void Stop()
        {
            // Progress is set to full before the reference is dropped, so the saved data shows a
            // completed run.
            shuttleInfo.CurrentProgress = 1f;
            IsBusy = false;
            this.shuttleInfo = null;
            this.orbitalFuncion = null;
            gameObject.SetActive(false);
            crate?.Stop();
            crate = null;
            canMove = false;
            lastLap = 0;
            t = 0;
        }

        public SpaceCrate GetCrate => this.crate;


        public void SetCanMove(bool value)
        {
            canMove = value;
        }

        private void LateUpdate()
        {
            if (IsBusy)
            {
                if (!canMove)
                    return;

                lastPosition = transform.localPosition;
                transform.localPosition = orbitalFuncion(shuttleInfo.ShuttleClass, t);
                t += orbitalSpeed * SpeedMultiplier * Time.deltaTime;
                // Progress wraps each lap: a t of 390 gives 30 / 360, about 0.083.
                shuttleInfo.CurrentProgress = (t % 360) / 360;


                Vector3 diff = transform.localPosition - lastPosition;
                diff.z = 0;
                // Measured from the up axis, so moving right (+x) gives -90 degrees and the
                // sprite's top faces the direction of travel.
                float angle = Vector3.SignedAngle(Vector3.up, diff, Vector3.forward);
                transform.localRotation = Quaternion.Euler(0, 0, angle);

                // After a lap, t - lastLap drops below 170, so the half-lap check below cannot
                // fire in the same frame.
                if (t - lastLap >= 360)
                {
                    canMove = false;
                    doneHalf = false;
                    lastLap += 360;
                    OnLapFinished?.Invoke(this);
                }

                if (t - lastLap > 170 && !doneHalf)
                {
                    canMove = false;
                    doneHalf = true;
                    OnHalfLapFinished?.Invoke(this);
                }
            }
        }
    }
}
