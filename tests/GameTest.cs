// Base of the tests: each test starts from a clean engine world, empty PlayerPrefs, the example's scene builders
// registered, and the invariant culture (the configs parse floats with the current culture).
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
        /// Loads a scene and runs a frame so its Start methods have run.
        /// </summary>
        protected static void Load(string scene)
        {
            EngineHost.LoadScene(scene);
            EngineHost.Step();
        }
    }
}
