/*
 * Xunit tests that play the scene frame by frame and check power, light and bolts, enemy damage
 * and death, the end of the game, the weapon's kicks and the pool. The constructor empties the
 * static engine, seeds the random numbers with 7 and builds a new scene, so every test starts from
 * the same state. Fields a test sets before its first frame are in place when Awake and Start run.
 * Frames presses or releases the button, then runs frames of the given length.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time, each on a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly ExampleScene scene;
    readonly IE_Artifact artifact;
    readonly IE_WeaponBlowback blowback;

    public GameTests()
    {
        Engine.Reset();
        Random.InitState(7);
        scene = ExampleScene.Build();
        artifact = scene._Artifact;
        blowback = scene._WeaponBlowback;
    }

    static void Frames(int count, bool held, float seconds = 1 / 60f)
    {
        Input.SetMouseButton(0, held);
        for (int i = 0; i < count; i++) Engine.RunFrame(seconds);
    }

    [Fact]
    public void HoldingTheButtonDrainsPowerAndFiresAtTheEnemy()
    {
        // One half-second frame: power falls by 20 × 0.5 = 10, and the bolt ends between z 9, the
        // sphere's near surface, and 9.2.
        Frames(1, true, 0.5f);

        Assert.Equal(90, artifact.f_TotalPower, 3);
        Assert.True(artifact.go_Spotlight.activeSelf);
        Assert.Equal(0.135f, artifact.mat_Crystal.GetFloat("_EmissionGain"), 4);
        Assert.Equal(1, artifact._Lightning.TriggerCount);
        Assert.Equal(artifact.t_AttackReference.position, artifact._Lightning.StartPosition);
        Assert.InRange(artifact._Lightning.EndPosition.z, 9, 9.2f);
    }

    [Fact]
    public void HitsPlaceEffectsOnTheSurfaceAndRetriggerExtraBoltsForTheirDuration()
    {
        // Power of 1000 lasts 50 seconds at 20 per second, so it covers all 720 frames, and
        // unbounded health keeps the target up throughout. With an extra-bolt duration of zero, no
        // extra bolt fires in the first 120 frames.
        artifact.f_TotalPower = 1000;
        scene._EnemyHealth.f_Health = float.MaxValue;
        artifact.f_MinExtraBoltDuration = artifact.f_MaxExtraBoltDuration = 0;
        Frames(120, true);

        GameObject effect = artifact._BoltPooler.l_PooledObjects.First(g => g.activeSelf);
        Vector3 offset = effect.transform.position - scene._EnemyHealth.transform.position;
        // The hit effect lies one radius from the sphere's centre and faces outward along that
        // offset.
        Assert.Equal(1, offset.magnitude, 3);
        Assert.Equal(1, Vector3.Dot(effect.transform.forward, offset.normalized), 3);
        Assert.NotEmpty(Object.FindObjectsOfType<AudioSource>());
        Assert.Equal(0, artifact._ExtraBolt1.TriggerCount + artifact._ExtraBolt2.TriggerCount + artifact._ExtraBolt3.TriggerCount + artifact._ExtraBolt4.TriggerCount);

        // With a duration of 0.1 s, each extra bolt fires more than once during ten more seconds.
        artifact.f_MinExtraBoltDuration = artifact.f_MaxExtraBoltDuration = 0.1f;
        Frames(600, true);
        Assert.All(new[] { artifact._ExtraBolt1, artifact._ExtraBolt2, artifact._ExtraBolt3, artifact._ExtraBolt4 }, bolt => Assert.True(bolt.TriggerCount > 1));
    }

    [Fact]
    public void AnEnemyDiesAtZeroHealthAndRaysThenPassIt()
    {
        // One frame takes health from 1500 to 500 and the enemy stays; the next frame's hit brings
        // it to zero or below and deactivates it.
        scene._EnemyHealth.f_Health = 1500;
        Frames(1, true);
        Assert.Equal(500, scene._EnemyHealth.f_Health);
        Assert.True(scene._EnemyHealth.gameObject.activeSelf);

        Frames(1, true);
        Assert.False(scene._EnemyHealth.gameObject.activeSelf);

        // With the enemy inactive the ray hits nothing, so the bolt ends at the default distance
        // of 50 straight ahead.
        Frames(1, true);
        Assert.Equal(new Vector3(0, 0, 50), artifact._Lightning.EndPosition);
    }

    [Fact]
    public void ReleasingTheButtonTurnsTheSpotlightOff()
    {
        Frames(1, true);
        Frames(1, false);

        Assert.False(artifact.go_Spotlight.activeSelf);
    }

    [Fact]
    public void PowerBelowZeroEndsTheGameAndTheAttacks()
    {
        // At 1 per second, a half-second frame brings 0.5 to exactly 0, which does not end the
        // game; the next frame's −0.5 does end it and sets timeScale to 0.
        artifact.f_TotalPower = 0.5f;
        artifact.f_ConsumptionSpeed = 1;
        Frames(1, true, 0.5f);
        Assert.Equal(0, artifact.f_TotalPower);
        Assert.Equal(1, Time.timeScale);

        Frames(1, true, 0.5f);
        Assert.Equal("Transmission has stopped!", scene._GameManager._DeathText.text);
        Assert.True(scene._GameManager._DeathText.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);

        // Time runs again, yet power stays at −0.5 and the spotlight is off: once stopped, the
        // attack does not resume while the button is held.
        Time.timeScale = 1;
        Frames(1, true, 0.5f);
        Assert.Equal(-0.5f, artifact.f_TotalPower);
        Assert.False(artifact.go_Spotlight.activeSelf);
    }

    [Fact]
    public void AttackingKicksTheWeaponFromItsRestPoseWhichItEasesBackTo()
    {
        // A non-zero rest pose shows that the kick is added to it. Position moves only backwards
        // in z and yaw stays at 30. Pitch reads above 300 because the added −5° comes back in the
        // 0–360 range.
        Vector3 v3_RestPos = new Vector3(0.3f, -0.2f, 0.5f), v3_RestRot = new Vector3(0, 30, 0);
        blowback.transform.localPosition = v3_RestPos;
        blowback.transform.localEulerAngles = v3_RestRot;
        Frames(1, true);
        Vector3 v3_Kick = blowback.transform.localPosition - v3_RestPos;
        Assert.Equal(new Vector3(0, 0, v3_Kick.z), v3_Kick);
        Assert.True(v3_Kick.z < 0);
        Assert.Equal(30, blowback.transform.localEulerAngles.y, 2);
        Assert.True(blowback.transform.localEulerAngles.x > 300);

        Frames(60, false);
        Assert.Equal(v3_RestPos, blowback.transform.localPosition);
        Assert.Equal(v3_RestRot, blowback.transform.localEulerAngles);
    }

    [Fact]
    public void AimScalesTheKicksThatStartAfterIt()
    {
        // Only a plain position kick of −1 in z is left on. The released frame lets Awake and
        // Start run before any kick.
        blowback.b_UseRotationBlowback = false;
        blowback.b_POS_IncreasePower = false;
        blowback.v3_POS_AdditionalVector = new Vector3(0, 0, -1);
        blowback.f_POS_InSpeed = 30;
        Frames(1, false);

        // The kick already started keeps its size after the aim change; only the next kick, at
        // −2.5, is scaled.
        blowback.PVO_Blowback();
        blowback.PVO_CurrentWeaponAimChanged(4, 1);
        Frames(1, false);
        Assert.Equal(-1, blowback.transform.localPosition.z, 4);

        blowback.PVO_Blowback();
        Assert.Equal(-2.5f, blowback.transform.localPosition.z, 4);
    }

    [Fact]
    public void KicksBuildPowerUntilAFullReturnAndWaitForNoDisabledChannel()
    {
        blowback.b_UseRotationBlowback = false;
        blowback.f_ROT_InSpeed = blowback.f_ROT_OutSpeed = 0;
        blowback.v3_POS_AdditionalVector = new Vector3(0, 0, -1);
        blowback.f_POS_InSpeed = 60;
        blowback.f_POS_PowerAcc = 0.4f;
        Frames(1, false);

        blowback.b_ControlsActive = false;
        blowback.PVO_Blowback();
        Assert.Equal(0, blowback.transform.localPosition.z);

        blowback.b_ControlsActive = true;
        // No frame runs between kicks, so each reads back at once. Power starts at 1 and gains 0.4
        // per kick, giving 1.4, 1.8 and 2.2, then holds at 2.2 once past the end value of 2.
        foreach (float power in new[] { 1.4f, 1.8f, 2.2f, 2.2f })
        {
            blowback.PVO_Blowback();
            Assert.Equal(-power, blowback.transform.localPosition.z, 4);
        }

        // After a second with no kicks the weapon is back at rest and power starts over, so the
        // next kick is 1.4 again.
        Frames(60, false);
        blowback.PVO_Blowback();
        Assert.Equal(-1.4f, blowback.transform.localPosition.z, 4);
    }

    [Fact]
    public void ThePoolGrowsOnlyWhenAllAreInUse()
    {
        // No frame has run, so the pool is empty and the first call makes a copy. That inactive
        // copy is handed out again until it is activated.
        IE_ObjectPooler pooler = artifact._BoltPooler;
        GameObject first = pooler.GetPooledObject();
        Assert.False(first.activeSelf);
        Assert.Same(first, pooler.GetPooledObject());

        first.SetActive(true);
        GameObject second = pooler.GetPooledObject();
        Assert.NotSame(first, second);
        Assert.False(second.activeSelf);
        Assert.Equal(2, pooler.l_PooledObjects.Count);
    }
}
