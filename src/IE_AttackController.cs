using UnityEngine;

/// <summary>
/// Uses the artifact and kicks the weapon every frame the attack button is held. Stops for good once
/// the artifact is out of power.
/// </summary>
public class IE_AttackController : MonoBehaviour
{

    // Artifact used while attacking
    public IE_Artifact _Artifact;

    // Blowback of the weapon
    public IE_WeaponBlowback _WeaponBlowback;

    // Set once the artifact has stopped
    bool b_ArtifactStopped;

    #region Mono

    private void Update()
    {
        if (!b_ArtifactStopped && Input.GetMouseButton(0))
        {
            _Artifact.PVO_Consume();
            _WeaponBlowback.PVO_Blowback();
        }
        else
        {
            _Artifact.PVO_Stop();
        }
    }

    #endregion

    #region PVO Methods

    public void PVO_ArtifactStopped()
    {
        b_ArtifactStopped = true;
    }

    #endregion

}
