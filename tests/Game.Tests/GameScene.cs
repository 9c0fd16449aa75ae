using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A scene started through the host as the program starts it, with its save file in a
    /// temporary folder of its own.
    /// </summary>
    public sealed class GameScene : IDisposable
    {
        public string SaveFolder { get; } = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public GameScene(string scene = "game")
        {
            Program.Start(scene, SaveFolder);
        }

        /// <summary>
        /// Quits as the program does and starts the scene again on the same save.
        /// </summary>
        public void Restart(string scene = "game")
        {
            Host.Quit();
            Program.Start(scene, SaveFolder);
        }

        public GameObject Find(string path) => GameObject.Find(path);

        public void Click(string path) => Program.Execute("click " + path, Console.Out);

        public void Drag(string from, string to) => Program.Execute($"drag {from} {to}", Console.Out);

        public string Text(string path) => Find(path).GetComponent<UnityEngine.UI.Text>().text;

        public void Dispose()
        {
            Host.Reset();
            if (Directory.Exists(SaveFolder))
                Directory.Delete(SaveFolder, true);
        }
    }
}
