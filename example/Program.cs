// Plays the engine's part: builds the scene, holds the attack button for a second, lets go for half a
// second, then holds it until play pauses, at 60 frames a second, printing what it reads every half
// second.

using System.Linq;
using UnityEngine;

Random.InitState(1);
ExampleScene scene = ExampleScene.Build();
IE_Artifact artifact = scene._Artifact;
int frame = 0;

void Run(int frames, bool held)
{
    Input.SetMouseButton(0, held);
    for (int i = 0; i < frames && Time.timeScale > 0; i++)
    {
        Engine.RunFrame(1 / 60f);
        if (++frame % 30 == 0 || Time.timeScale == 0)
        {
            System.Console.WriteLine($"{frame / 60f:F2}s power {artifact.f_TotalPower:F1} light {artifact.go_Spotlight.activeSelf} glow {artifact.mat_Crystal.GetFloat("_EmissionGain"):F3}"
                + $" bolt end {artifact._Lightning.EndPosition} enemy {scene._EnemyHealth.f_Health} active {scene._EnemyHealth.gameObject.activeSelf}"
                + $" hit effects {artifact._BoltPooler.l_PooledObjects.Count(g => g.activeSelf)} extra bolts {artifact._ExtraBolt1.TriggerCount}/{artifact._ExtraBolt2.TriggerCount}/{artifact._ExtraBolt3.TriggerCount}/{artifact._ExtraBolt4.TriggerCount}"
                + $" weapon {scene._WeaponBlowback.transform.localPosition} {scene._WeaponBlowback.transform.localEulerAngles}");
        }
    }
}

Run(60, true);
Run(30, false);
Run(int.MaxValue, true);
System.Console.WriteLine(scene._GameManager._DeathText.text);
