/*
 * Checks two scene components by building GameObjects, wiring their fields by hand, then advancing
 * the engine with Engine.Step or Engine.Run and inspecting the result. RandomSprite is checked for
 * the sprite names it picks and for how it restarts its tween, and AdCamera is checked for
 * orbiting its target in response to SimpleTouchPad drags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    public class SceneBehaviourTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one and no
        /// engine state or PlayerPrefs leaks between tests.
        /// </summary>
        public SceneBehaviourTests()
        {
            Engine.Restart();
            PlayerPrefs.DeleteAll();
        }

        private static void AssertAt(Vector3 expected, Vector3 actual)
        {
            // The 1e-3 tolerance absorbs float error from the trigonometry in the camera test, and
            // the message prints both vectors when the check fails.
            Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", was " + actual);
        }

        [Fact]
        public void RandomSpritePicksEachNumberUpToSpriteNumAndReplaysItsTween()
        {
            GameObject group = new GameObject("group");
            UISprite sprite = group.AddComponent<UISprite>();
            UITweener tween = group.AddComponent<UITweener>();
            RandomSprite random = group.AddComponent<RandomSprite>();
            random.tween = tween;
            random.SpriteNum = 3;
            tween.delay = 0.5f;
            // Progress starts at 1 so that the later check for 0 shows that the replay reset it.
            tween.progress = 1;
            Engine.Step(0.1f);

            HashSet<string> names = new HashSet<string>();
            // With three choices, 100 draws make it all but certain that every name appears. The
            // expected set shows that names are the object name plus a number from 1 to SpriteNum,
            // never 0 or 4.
            for (int i = 0; i < 100; i++)
            {
                random.RandomChangeSprite();
                names.Add(sprite.spriteName);
            }

            Assert.Equal(new HashSet<string> { "group_1", "group_2", "group_3" }, names);
            Assert.Equal(0, tween.progress);
            Assert.True(tween.playing);
            // Replaying leaves the delay unchanged; only ClearTweenDelay sets it to 0.
            Assert.Equal(0.5f, tween.delay);
            random.ClearTweenDelay();
            Assert.Equal(0, tween.delay);
        }

        [Fact]
        public void AdCameraOrbitsTheTargetFiveDegreesWhenTheVerticalInputChanges()
        {
            GameObject target = new GameObject("target");
            target.transform.position = new Vector3(2, 0, 0);
            SimpleTouchPad pad = new GameObject("pad").AddComponent<SimpleTouchPad>();
            GameObject camera = new GameObject("camera");
            camera.transform.position = new Vector3(2, 0, 10);
            AdCamera adCamera = camera.AddComponent<AdCamera>();
            adCamera.touchPad = pad;
            adCamera.target = target;

            Engine.Step(0.02f);
            AssertAt(new Vector3(2, 0, 10), camera.transform.position);
            AssertAt(new Vector3(0, 0, -1), camera.transform.forward);

            pad.OnPointerDown(new PointerEventData { position = new Vector2(100, 100) });
            // The drag moves 60 up and only 3 sideways, so it counts as vertical input. After
            // three frames the camera should have turned exactly five degrees rather than more.
            pad.OnDrag(new PointerEventData { position = new Vector2(103, 160) });
            Engine.Run(3, 0.02f);
            float angle = 5 * (float)Math.PI / 180;
            // The camera sits 10 units from a target at x=2, so a five degree turn gives about
            // (2.872, 0, 9.962).
            Vector3 turned = new Vector3(2 + 10 * (float)Math.Sin(angle), 0, 10 * (float)Math.Cos(angle));
            AssertAt(turned, camera.transform.position);
            AssertAt((target.transform.position - turned).normalized, camera.transform.forward);

            // Dragging below the press point reverses the input, and a single frame brings the
            // camera back to its starting position.
            pad.OnDrag(new PointerEventData { position = new Vector2(97, 40) });
            Engine.Step(0.02f);
            AssertAt(new Vector3(2, 0, 10), camera.transform.position);
        }
    }
}
