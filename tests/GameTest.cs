// Base of the tests: each test starts from a clean engine world, empty PlayerPrefs, the example's scene builders
// registered, and the invariant culture.
using System;
using System.Globalization;
using System.Linq;
using Cytania.ProjectAircraft.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cytania.ProjectAircraft.Tests
{
    public abstract class GameTest
    {
        protected GameTest()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            EngineHost.Reset();
            UIDraggableCamera.onPageChange = null;
            Scenes.RegisterAll();
        }

        /// <summary>
        /// The first component of that type on an active object, or null.
        /// </summary>
        protected static T Live<T>() where T : Component
        {
            return EngineHost.AllObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        protected static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineHost.Step();
        }

        protected static void Seconds(float s)
        {
            EngineHost.Run(s);
        }

        /// <summary>
        /// A returning player (both tutorials done, so home stays the menu) in play on that level; returns the hero.
        /// </summary>
        protected static PlayerAircraft Play(int level = 1)
        {
            PlayerPrefs.SetInt("NewPlayer1", -7);
            PlayerPrefs.SetInt("NewPlayer2", -1);
            PlayerPrefs.SetInt("levelID", level);
            Load("GamePlay");
            return Live<PlayerAircraft>();
        }

        /// <summary>
        /// Loads a scene and runs a frame so its Start methods have run.
        /// </summary>
        protected static void Load(string scene)
        {
            EngineHost.LoadScene(scene);
            EngineHost.Step();
        }
    }
}
