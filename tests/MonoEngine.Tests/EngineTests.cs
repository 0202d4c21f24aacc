/*
 * Checks three lifetime helpers. DelayDisable hides its object three seconds after each enable.
 * MonoSingleton creates, finds and recreates one component per type. Singleton caches one plain
 * object per type until it is removed.
 */
using MonoEngine;
using UnityEngine;
using Xunit;

namespace MonoEngine.Tests
{
    public class EngineTests
    {
        /// <summary>
        /// inits counts Init calls, showing that Init runs for an instance the singleton creates
        /// but not for one it finds in the scene.
        /// </summary>
        public class Counter : MonoSingleton<Counter>
        {
            public int inits;
            public override void Init() { inits++; }
        }

        class Service { }

        public EngineTests() { Host.Clear(); }

        [Fact]
        public void DelayDisableHidesThreeSecondsAfterEachEnable()
        {
            GameObject tip = new GameObject("tip");
            tip.AddComponent<DelayDisable>();
            // Running 2.9 and then 0.15 seconds brackets the three-second mark.
            Host.Run(2.9f);
            Assert.True(tip.activeSelf);
            Host.Run(0.15f);
            Assert.False(tip.activeSelf);

            tip.SetActive(true);
            Host.Run(2.9f);
            Assert.True(tip.activeSelf);
            Host.Run(0.15f);
            Assert.False(tip.activeSelf);
        }

        [Fact]
        public void MonoSingletonCreatesOnceReusesOneInTheSceneAndClearsOnQuit()
        {
            Counter made = Counter.instance;
            Assert.Equal("Singleton of " + typeof(Counter), made.gameObject.name);
            Assert.Same(made, Counter.instance);
            Assert.Equal(1, made.inits);

            // A second Counter does not displace the existing instance; only after that one is
            // destroyed does instance return the placed one.
            Counter placed = new GameObject("placed").AddComponent<Counter>();
            Assert.Same(made, Counter.instance);
            Object.Destroy(made.gameObject);
            Assert.Same(placed, Counter.instance);
            Assert.Equal(0, placed.inits);

            // After OnApplicationQuit and deactivation the placed one is no longer returned, and a
            // new object is created with Init run once.
            Host.SendMessage(placed.gameObject, "OnApplicationQuit");
            placed.gameObject.SetActive(false);
            Counter fresh = Counter.instance;
            Assert.NotSame(placed, fresh);
            Assert.Equal(1, fresh.inits);
        }

        [Fact]
        public void SingletonKeepsOneInstancePerTypeUntilRemoved()
        {
            Service first = Singleton.GetInstance<Service>();
            Assert.Same(first, Singleton.GetInstance<Service>());
            Assert.NotSame(first, Singleton.GetInstance<System.Text.StringBuilder>());
            Singleton.RemoveInstance<Service>();
            Assert.NotSame(first, Singleton.GetInstance<Service>());
        }
    }
}
