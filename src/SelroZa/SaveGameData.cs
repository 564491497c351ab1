using UnityEngine;

namespace SelroZa
{
public class SaveGameData : MonoBehaviour
{
    /// <summary>
    /// Writes every value that LoadGameData.LoadGame reads, under the same keys.
    /// </summary>
    public void SaveGame()
    {
        PlayerPrefs.SetFloat("dollarCoins", GameManager._theGamemanagerInstance.dollarCoins);
        PlayerPrefs.SetInt("premiumCoins", GameManager._theGamemanagerInstance.premiumCoins);
        PlayerPrefs.SetInt("sessionNumber", GameManager._theGamemanagerInstance.sessionNumber);
        PlayerPrefs.SetInt("adsPlayed", GameManager._theGamemanagerInstance.adsPlayed);
        PlayerPrefs.SetInt("playerLevel", GameManager._theGamemanagerInstance.playerLevel);
        PlayerPrefs.SetInt("tournamentScoreCount", GameManager._theGamemanagerInstance.tournamentScoreCount);
        PlayerPrefs.SetString("playerName", GameManager._theGamemanagerInstance.playerName);
        PlayerPrefs.SetFloat("playerScore", GameManager._theGamemanagerInstance.playerScore);
        PlayerPrefs.SetFloat("scorePointValue", GameManager._theGamemanagerInstance.scorePointValue);
        PlayerPrefs.SetFloat("currentFeverPower", GameManager._theGamemanagerInstance._setupGameManager.currentFeverPower);
        PlayerPrefs.SetInt("noads", GameManager._theGamemanagerInstance.noads);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// On the first launch the game manager still holds its starting values, so they are saved as they are.
    /// </summary>
    public void SaveGameFirstTime()
    {
        SaveGame();
    }

    public void IncreaseSessionCount()
    {
        PlayerPrefs.SetInt("sessionNumber", PlayerPrefs.GetInt("sessionNumber") + 1);
        PlayerPrefs.Save();
    }
}
}
