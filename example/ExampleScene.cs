/*
 * Builds the whole scene in code and returns an ExampleScene holding the components that the
 * driver and the tests read and change. Each object is made with new GameObject and AddComponent,
 * which queue every behaviour, so Awake and Start run only in the first Engine.RunFrame. Any field
 * set here, or by a caller before that frame, is therefore already in place when they run. The
 * controller and the artifact are wired to each other by hand, and the blowback is handed to the
 * controller the same way.
 */
using DigitalRuby.LightningBolt;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that the editor would hold, built in code: the camera, the player with its artifact, the
/// weapon, an enemy straight ahead and the game manager. Behaviours wake on the first frame.
/// </summary>
public class ExampleScene
{
    /// <summary>
    /// Public so that the example and the tests can reach the built components and change their
    /// fields before the first frame.
    /// </summary>
    public IE_AttackController _AttackController;
    public IE_Artifact _Artifact;
    public IE_WeaponBlowback _WeaponBlowback;
    public IE_EnemyHealth _EnemyHealth;
    public IE_GameManager _GameManager;

    public static ExampleScene Build()
    {
        ExampleScene scene = new ExampleScene();
        // Tagged MainCamera so that Camera.main finds it. It sits at the origin with no rotation,
        // so its centre ray meets the enemy's sphere (centre z 10, radius 1) at distance 10 − 1 =
        // 9.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        GameObject go_Player = new GameObject("Player");
        IE_Artifact _artifact = scene._Artifact = go_Player.AddComponent<IE_Artifact>();
        scene._AttackController = go_Player.AddComponent<IE_AttackController>();
        // The controller and the artifact get references to each other here; nothing looks either
        // one up at run time.
        scene._AttackController._Artifact = _artifact;
        _artifact._AttackController = scene._AttackController;
        _artifact.go_Spotlight = new GameObject("Spotlight");
        _artifact.go_Spotlight.SetActive(false);
        _artifact.mat_Crystal = new Material();
        _artifact.t_AttackReference = new GameObject("Attack Reference").transform;
        _artifact.t_AttackReference.position = new Vector3(0.3f, -0.3f, 0.5f);
        _artifact._Lightning = Bolt();
        _artifact._ExtraBolt1 = Bolt();
        _artifact._ExtraBolt2 = Bolt();
        _artifact._ExtraBolt3 = Bolt();
        _artifact._ExtraBolt4 = Bolt();
        _artifact._BoltPooler = go_Player.AddComponent<IE_ObjectPooler>();
        _artifact._BoltPooler.go_PooledObject = new GameObject("Hit Effect");
        _artifact._BoltPooler.go_PooledObject.SetActive(false);
        _artifact.ac_Zaps = new[] { new AudioClip { length = 0.5f }, new AudioClip { length = 0.5f } };
        // At 20 per second, one half-second frame of holding takes power from 100 to 90, as the
        // first test checks.
        _artifact.f_TotalPower = 100;
        _artifact.f_ConsumptionSpeed = 20;
        _artifact.v2_Accuracy = new Vector2(0.02f, 0.02f);
        _artifact.f_MinBoltJumpDistance = 1;
        _artifact.f_MaxBoltJumpDistance = 3;
        _artifact.f_MinExtraBoltDuration = 0.05f;
        _artifact.f_MaxExtraBoltDuration = 0.2f;
        _artifact.f_DefaultLightningDistance = 50;
        _artifact.v3_ReflectVectorAddition = new Vector3(0.3f, 0.3f, 0.3f);

        // The chained assignment puts one blowback component into both the scene and the
        // controller.
        IE_WeaponBlowback _blowback = scene._WeaponBlowback = scene._AttackController._WeaponBlowback = new GameObject("Weapon").AddComponent<IE_WeaponBlowback>();
        _blowback.b_UsePositionBlowback = true;
        _blowback.b_POS_IncreasePower = true;
        _blowback.v3_POS_AdditionalVector = new Vector3(0, 0, -0.05f);
        _blowback.f_POS_InSpeed = 20;
        _blowback.f_POS_OutSpeed = 5;
        _blowback.f_POS_PowerStart = 1;
        _blowback.f_POS_PowerEnd = 2;
        _blowback.f_POS_PowerAcc = 0.1f;
        _blowback.b_UseRotationBlowback = true;
        _blowback.v3_ROT_AdditionalVector = new Vector3(-5, 0, 0);
        _blowback.f_ROT_InSpeed = 20;
        _blowback.f_ROT_OutSpeed = 5;

        GameObject go_Enemy = new GameObject("Enemy") { tag = "Enemy" };
        go_Enemy.transform.position = new Vector3(0, 0, 10);
        // Radius 1, so hits land on a sphere one unit around (0, 0, 10).
        go_Enemy.AddComponent<SphereCollider>().radius = 1;
        scene._EnemyHealth = go_Enemy.AddComponent<IE_EnemyHealth>();
        scene._EnemyHealth.f_Health = 40000;

        scene._GameManager = new GameObject("Game Manager").AddComponent<IE_GameManager>();
        scene._GameManager._DeathText = new GameObject("Death Text").AddComponent<Text>();
        scene._GameManager._DeathText.gameObject.SetActive(false);
        return scene;
    }

    /// <summary>
    /// Each call makes a separate object, so the main bolt and the four extra bolts keep their own
    /// ends and trigger counts.
    /// </summary>
    static LightningBoltScript Bolt() => new GameObject("Lightning Bolt").AddComponent<LightningBoltScript>();
}
