/*
 * Drives the crate that rides on a moving target, showing either a loading bar or a loaded amount
 * above it. SetTarget attaches and activates it, LateUpdate then pins it to a pivot in the
 * target's space every frame, and Stop empties, detaches and hides it so a pool can reuse it.
 * MakeEmpty, MakeFull and StartFulling switch between the empty, full and loading displays. The
 * crystal sprite comes from the resource entry for the current location.
 */
using CoreScripts;
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Space
{
    public class SpaceCrate : MonoBehaviour
    {
        [SerializeField] private Units.DataBaseOfUnits planetsInfo;
        [SerializeField] private float followFactor;
        [SerializeField] private float dampingFactor;
        [SerializeField] private Vector3 targetPivot;
        [SerializeField] private GameObject crystalls;
        [SerializeField] private TextMesh loadText;
        [SerializeField] private ProgressBar progressBar;
        public bool IsBusy { get; private set; }

        private Transform target;
        private Vector3 speed;

        private void Start()
        {
            // Subscribed for the crate's lifetime, until OnDestroy, so the crystal art follows the
            // current location even while the crate is pooled and inactive.
            PlayerData.DataSpace.LocationChangedEvent += UpdateCrystals;
            UpdateCrystals();
        }

        private void OnDestroy()
        {
            PlayerData.DataSpace.LocationChangedEvent -= UpdateCrystals;
        }

        public void UpdateCrystals()
        {
            int index = PlayerData.DataSpace.GetIdActualLocation;
            var resources = planetsInfo.GetUnitResource(index);
            // Inactive ones included: the crystals object is hidden while the crate is empty.
            var crystalsRenderer = crystalls.GetComponentInChildren<SpriteRenderer>(true);
            if (crystalsRenderer)
                crystalsRenderer.sprite = resources.union;
        }

        /// <summary>
        /// Marks the crate busy so the pool will not hand it out again, and resets speed for the
        /// new attachment.
        /// </summary>
        public void SetTarget(Transform target)
        {
            this.transform.localPosition = target.localPosition;
            // Scales relative to the target: a target scale of 0.08 yields a crate scale of 0.25,
            // a factor of 3.125.
            this.transform.localScale = target.localScale / 0.08f * 0.25f;
            gameObject.SetActive(true);
            this.target = target;
            speed = Vector3.zero;
            IsBusy = true;
        }

        public void Drop()
        {
            MakeEmpty();
        }

        /// <summary>
        /// The only place IsBusy is cleared; without it the pool keeps creating new crates.
        /// </summary>
        public void Stop()
        {
            Drop();
            IsBusy = false;
            target = null;
            gameObject.SetActive(false);
        }

        private void LateUpdate()
        {
            // Runs after the target has moved this frame, so the crate does not lag one frame
            // behind it.
            if (IsBusy)
            {
                this.transform.position = target.TransformPoint(targetPivot);
                this.transform.rotation = target.rotation;
            }

            // The label and bar stay upright and 0.4 units above the crate in world space,
            // whatever the crate's rotation.
            progressBar.transform.rotation = loadText.transform.rotation = Quaternion.identity;
            progressBar.transform.position = loadText.transform.position = this.transform.position + new Vector3(0, 0.4f, 0);
        }

        public void MakeEmpty()
        {
            crystalls.SetActive(false);
            loadText.text = "";
            progressBar.gameObject.SetActive(false);
        }

        public void MakeFull(double mails)
        {
            crystalls.SetActive(true);
            loadText.text = mails.ToPostfixNotation(true);
            progressBar.gameObject.SetActive(false);
        }

        /// <summary>
        /// onComplite runs once the loading time reaches breakTime; the bar is hidden before it is
        /// called.
        /// </summary>
        public void StartFulling(float breakTime, Action onComplite)
        {
            StartCoroutine(Fulling(breakTime, onComplite));
        }

        /// <summary>
        /// Fill is measured against the balance load time, not breakTime, so with a load time of 4
        /// and a breakTime of 2 the bar stops at about half.
        /// </summary>
        private IEnumerator Fulling(float breakTime, Action onComplite)
        {
            float time = 0;
            float fullTime = (float) RemoteBalance.Values.ShuttleLoadTime;
            loadText.text = "";
            progressBar.gameObject.SetActive(true);
            progressBar.SetFill(0);
            var dt = new WaitForFixedUpdate();

            while (true)
            {
                yield return dt;
                time += Time.deltaTime;
                progressBar.SetFill(time / fullTime);

                if (time >= breakTime)
                {
                    break;
                }
            }

            progressBar.gameObject.SetActive(false);
            onComplite?.Invoke();
        }
    }
}
