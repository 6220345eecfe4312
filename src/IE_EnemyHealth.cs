using UnityEngine;

/// <summary>
/// Takes damage off the enemy's health; at zero or below the enemy is deactivated.
/// </summary>
public class IE_EnemyHealth : MonoBehaviour
{

    // Health left
    public float f_Health;

    #region PVO Methods

    /// <summary>
    /// The artifact passes true as b_Flag; nothing says what it means, so nothing reads it.
    /// </summary>
    public void PVO_Damage(float f_Damage, bool b_Flag)
    {
        f_Health -= f_Damage;

        if (f_Health <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    #endregion

}
