/*
 * Turns saved crate data into a shuttle-backed unit. Init builds the shuttle data and sprite and
 * plays the drop animation only once per crate, recording Fell so later loads skip it.
 */
using CoreScripts.PlayerData.SaveModels.GameItems;
using DG.Tweening;
using Game.Enums;
using UnityEngine;

namespace Game.Units
{
    public class ShuttleCrate : UnitShuttle
    {
        public override TypeGameUnit GetTypeGameUnit => TypeGameUnit.Box;

        public override void Init(GameUnitData data)
        {
            var crate = data as CrateGameUnitData;
            ShuttleData = new ShuttleGameUnitData(crate.GetId, crate.GetUniqId);
            ShuttleData.RefreshMaxMailValue();
            skin.sprite = dataBaseOfUnits.GetUnit(ShuttleData.GetId);
            if (!crate.Fell)
            {
                FallDown();
                crate.Fell = true;
            }
        }

        public void FallDown()
        {
            float y = 3;

            skin.transform.localPosition += Vector3.up * 80;
            // Lifts the skin 80 units and then eases it, accelerating, to a local y of 3 over one
            // second after a random delay of up to one second.
            skin.transform.DOLocalMoveY(y, 1).SetDelay(Random.Range(0f, 1f)).SetEase(Ease.InQuad);
        }
    }
}
