/*
 * Checks the first frame of a new game: twelve shipyard cells in four columns and three rows, four
 * of them active, place 3 priced at 60, place 2 unblocked, a shuttle of id 0 on place 0 and a
 * crate on place 1, planet0 shown and zero coins.
 */
using System.Linq;
using Game.Tavern;
using Game.Units;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsWithTheShipyardThePlanetAndTheHud()
        {
            using var scene = new GameScene();
            var cells = Enumerable.Range(0, 12).Select(i => Object.FindObjectOfType<TavernController>().transform.GetChild(i)).ToArray();

            Assert.Equal(4, cells.Select(x => x.position.x).Distinct().Count());
            Assert.Equal(3, cells.Select(x => x.position.y).Distinct().Count());
            // Cell 1 lies right of cell 0 and cell 4 below it: places run left to right, four per
            // row, top row first.
            Assert.True(cells[0].position.x < cells[1].position.x && cells[0].position.y > cells[4].position.y);
            Assert.Equal(4, cells.Count(x => x.gameObject.activeSelf));
            Assert.Equal("60", scene.Find("Shipyard/Place3/Price").GetComponent<TextMesh>().text);
            Assert.Null(scene.Find("Shipyard/Place2/Block"));
            Assert.Equal("shuttle0", scene.Find("Shipyard/Place0").GetComponentInChildren<UnitShuttle>().GetComponentInChildren<SpriteRenderer>().sprite.name);
            Assert.NotNull(scene.Find("Shipyard/Place1").GetComponentInChildren<ShuttleCrate>());
            Assert.Equal("planet0", scene.Find("Space/Planet/Body").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("0", scene.Text("UI/HUD/Coins"));
        }
    }
}
