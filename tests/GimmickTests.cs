using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GimmickTests : GameTest
{
    /// <summary>
    /// Frames are stepped until the gimmick clears IsGimmicking, sampling after each one. The
    /// 1200-frame cap stops a gimmick that never ends from hanging the run; such a gimmick then
    /// fails the last assert.
    /// </summary>
    static void Run(GimmicEventBase gimmick, Action everyFrame)
    {
        gimmick.EventPlay();
        Assert.True(EventManager.Instance.IsGimmicking);
        for (int i = 0; i < 1200 && EventManager.Instance.IsGimmicking; i++)
        {
            Engine.Frame(Program.FrameTime);
            everyFrame();
        }
        Assert.False(EventManager.Instance.IsGimmicking);
    }

    /// <summary>
    /// 1 when the forward axis points straight at the target, -1 straight away. The tests treat
    /// beyond ±0.99 as facing toward or away.
    /// </summary>
    static float Facing(Transform from, Vector3 target) => Vector3.Dot(from.forward, (target - from.position).normalized);

    [Fact]
    public void GimmicksPlayOnlyWhileTheGameRunsAndNeverTwoAtOnce()
    {
        LoadMain();
        var events = EventManager.Instance;
        Wait(4f);
        // The event timer must not count before the stage starts, however long the scene idles.
        Assert.Equal(0f, Field<float>(events, "EventActiveTime"));
        Assert.False(events.IsGimmicking);

        float start = StartStage();
        float interval = Field<float>(events, "IntervalTime");
        while (!events.IsGimmicking && Time.time < start + 4f) Wait(0.01f);
        // The wait loop steps 0.01 s, hence the 0.05 tolerance. It gives up at four seconds, so an
        // interval longer than that fails here.
        Assert.InRange(Time.time - start, interval, interval + 0.05f);
        while (events.IsGimmicking)
        {
            Wait(0.01f);
            // The timer stays at zero for the whole gimmick, which is what keeps a second one from
            // starting.
            Assert.Equal(0f, Field<float>(events, "EventActiveTime"));
        }
    }

    [Fact]
    public void EachGimmickDoesWhatItSaysAndEndsTheGimmick()
    {
        LoadMain();
        var camera = Camera.main.transform;
        var shaman = Find<AroundShaman>().transform;

        float closest = float.MaxValue;
        Run(Find<Gimmick_1>(), () => closest = Math.Min(closest, Vector3.Distance(shaman.position, camera.position)));
        Assert.True(closest < 0.9f);
        Assert.False(Find<AroundShaman>().IsGimmick_PositionPass);

        var doll = Find<Gimmick_2>().transform;
        var dollHome = doll.position;
        float lowest = dollHome.y;
        Run(Find<Gimmick_2>(), () => lowest = Math.Min(lowest, doll.position.y));
        // The doll drops about 4 units, then is hidden and put back exactly where it was.
        Assert.InRange(dollHome.y - lowest, 3.8f, 4.2f);
        Assert.False(doll.gameObject.activeSelf);
        Assert.Equal(dollHome, doll.position);

        var orbitStart = shaman.position;
        Run(Find<Gimmick_3>(), () => { });
        Assert.True(Facing(shaman, camera.position) > 0.99f);
        Assert.True(Vector3.Distance(orbitStart, shaman.position) > 1f);
        Assert.False(Find<AroundShaman>().IsGimmick_LootAtPass);

        var totem = Find<Gimmick_5>().transform;
        var totemHome = totem.position;
        bool flipped = false;
        // This only counts frames where the totem is both upside down and raised exactly 2 units.
        Run(Find<Gimmick_5>(), () => flipped |= totem.up.y < -0.99f && totem.position.y == totemHome.y + 2f);
        Assert.True(flipped);
        Assert.Equal(totemHome, totem.position);
        Assert.True(totem.up.y > 0.99f);

        var stop = shaman.position;
        bool still = true;
        float staring = 0;
        Run(Find<Gimmick_6>(), () =>
        {
            still &= shaman.position == stop;
            // The stare is sampled only while the position pass is set. Earlier frames are
            // ignored.
            if (Find<AroundShaman>().IsGimmick_PositionPass) staring = Facing(shaman, camera.position);
        });
        Assert.True(still);
        Assert.True(staring > 0.99f);

        var ghost = Find<Gimmick_7>().transform;
        var ghostHome = ghost.position;
        float nearest = Vector3.Distance(ghostHome, camera.position);
        // Distance counts only while the ghost is visible. It must come about 4 units closer than
        // its home.
        Run(Find<Gimmick_7>(), () => nearest = ghost.gameObject.activeSelf ? Math.Min(nearest, Vector3.Distance(ghost.position, camera.position)) : nearest);
        Assert.InRange(Vector3.Distance(ghostHome, camera.position) - nearest, 3.8f, 4.2f);
        Assert.False(ghost.gameObject.activeSelf);
        Assert.Equal(ghostHome, ghost.position);

        var ravens = Field<List<GameObject>>(Find<Gimmick_8>(), "Ravens");
        var homes = ravens.Select(r => r.transform.position).ToList();
        var states = new List<RavenState>();
        Run(Find<Gimmick_8>(), () => states.Add(ravens[0].GetComponent<AroundRaven>().CurrentState));
        // Distinct keeps the order of first appearance, so this checks the order of the states as
        // well as the set.
        Assert.Equal(new[] { RavenState.Approtch, RavenState.Orbit, RavenState.Return, RavenState.None }, states.Distinct());
        // The gimmick can end before the ravens do, so they are checked only after five more
        // seconds.
        Wait(5f);
        Assert.All(ravens, r => Assert.False(r.activeSelf));
        Assert.Equal(homes, ravens.Select(r => r.transform.position));

        var cameraHome = camera.localPosition;
        bool shaken = false;
        Run(Find<Gimmick_9>(), () => shaken |= camera.localPosition != cameraHome);
        Assert.True(shaken);
        Assert.Equal(cameraHome, camera.localPosition);
    }

    [Fact]
    public void ShamanOrbitsItsAnchorAndDoggabiStandsInFrontOfTheCameraFacingIt()
    {
        LoadMain();
        var shaman = Find<AroundShaman>().transform;
        var anchor = Field<Transform>(Find<AroundShaman>(), "_anchor").position;
        float Angle() => MathF.Atan2(shaman.position.z - anchor.z, shaman.position.x - anchor.x) * 180f / MathF.PI;
        float before = Angle(), height = shaman.position.y;
        Wait(1f);
        // The shaman must cover about 60° in one second. Adding 360 before the modulo keeps the
        // step positive across the ±180 wrap of Atan2: from 170 to -130 gives (-130 - 170 + 360) %
        // 360 = 60.
        Assert.InRange((Angle() - before + 360f) % 360f, 58f, 62f);
        // Radius 3 in the horizontal plane, to three decimals. The height is checked separately
        // below.
        Assert.Equal(3f, new Vector3(shaman.position.x - anchor.x, 0, shaman.position.z - anchor.z).magnitude, 3);
        Assert.Equal(height, shaman.position.y);
        Assert.True(Facing(shaman, anchor) > 0.99f);

        var doggabi = Find<DoggabiController>().transform;
        var camera = Camera.main.transform;
        camera.position += new Vector3(4, 1, 0);
        Wait(0.05f);
        // Doggabi follows the moved camera within 0.05 s, 10 units along its forward. Its own
        // forward points away from the camera.
        Assert.Equal(camera.position + camera.forward * 10f, doggabi.position);
        Assert.True(Facing(doggabi, camera.position) < -0.99f);
    }
}
