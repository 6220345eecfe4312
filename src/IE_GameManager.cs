using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ends the game when the player dies: shows why and pauses play.
/// </summary>
public class IE_GameManager : MonoBehaviour
{

    // The scene's game manager
    public static IE_GameManager instance;

    // Text that shows the death message
    public Text _DeathText;

    #region Mono

    private void Awake()
    {
        instance = this;
    }

    #endregion

    #region PVO Methods

    public void PVO_PlayerDead(string message)
    {
        _DeathText.text = message;
        _DeathText.gameObject.SetActive(true);
        Time.timeScale = 0;
    }

    #endregion

}
