using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using SelroZa;

public class AmazonStupEndedPanel : MonoBehaviour
{
    private const string BASE_API_URL = "https://api.amazonpinata.com/v1/";
    private const string API_MATCHES = "matches/";



    public Text tournamentTitleText;
    public string tournamentTitle;
    public Text tournamentRankText;
    public string tournamentRank;
    public Text tournamentRewardText;
    public string tournamentReward;
    public string prizeID;

    public GameObject ClaimButton;
    public string currentSessionID;
    public string currentapikey;

    public Text tournamentRewardTitletext;
    public Text tournamentRewardDescriptiontext;

    void Start()
    {

    }

    /// <summary>
    /// The three string fields must be assigned before this call, because it only copies them into
    /// the labels.
    /// </summary>
    public void SetupTextFields()
    {
        tournamentTitleText.text = tournamentTitle;
        tournamentRankText.text = tournamentRank;
        tournamentRewardText.text = tournamentReward;
    }

    //PrizeClaim Apicalls
    public void ClaimPrize()
    {

        // Hidden before the request so a second tap cannot send another claim. A failed request
        // shows it again, so the claim can be retried.
        ClaimButton.SetActive(false);
        Debug.Log("claim prize called");
        string url = BASE_API_URL + "prizes/claim";

        WWW www;
        var headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        headers.Add("x-api-key", currentapikey);
        headers.Add("session-Id", currentSessionID);
        string posttesty = "";

        // start your JSON response, as same time you can add a paramter, 
        //you can start building your JSON
        posttesty = "{";

        // lets add a field, the content, the content has to be placed between quotes, as same as the names: 

        posttesty += "\"awardedPrizeIds\"";

        // after the quote, between them, lets add the 2 points with are needed: 
        posttesty += ":";

        // we starting the array list, wher we want to show the atribute 1, atribute 2, etc: 
        posttesty += "[";

        // now we are introducing the content in the array list, between quotes as in FullFilePrize: 
        posttesty += "\"" + prizeID + "\"";

        //close the array list, with no comma at the end: 
        posttesty += "]";

        // close the entire Json string: 
        posttesty += "}";


        
        Debug.Log("claim post data is " + posttesty);
        byte[] test = System.Text.Encoding.UTF8.GetBytes(posttesty);
        www = new WWW(url, test, headers);

        // The claim reply is only logged. Fulfilment happens only when FullFilePrize is called
        // separately.
        StartCoroutine(WaitForRequest(www,"claim"));
    }


    /// <summary>
    /// The action string picks the handling. Only "claim" and "finish" do anything, and any other
    /// value is parsed and logged only.
    /// </summary>
    private IEnumerator WaitForRequest(WWW www, string action)
    {

        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log(action + " aztester:: WWW Ok!: " + www.text);
            JSONNode result = JSON.Parse(www.text);
            Debug.Log(action + " aztester:: WWW Ok!: " + result);
            if (action == "claim")
            {
                Debug.Log("claim worked");
                JSONNode prize = result["prizes"];
                Debug.Log("claimed prize info and call fullfille" + prize);
            }
            else if(action == "finish")
            {
                Debug.Log("prize fullfilled info is here");
                JSONNode prize = result["prizes"];

                // Only the first entry of "prizes" is used. Any further awarded prizes in the
                // reply are ignored.
                string prizeIDD = prize[0]["awardedPrizeId"].Value;
                string description = prize[0]["description"].Value;
                string infotypre = prize[0]["prizeInfoType"].Value;
                string prizetitle = prize[0]["prizeTitle"].Value;
                string status = prize[0]["status"].Value;
                string prizeInfo = prize[0]["prizeInfo"].Value;
                tournamentRewardTitletext.text = prizetitle;
                tournamentRewardDescriptiontext.text = description;
                // VENDOR prizes are credited as premium coins from a fixed code table, for example
                // SILVER_STAR_3000 adds 3000. An unknown code credits nothing but still closes the
                // screens below.
                if (infotypre=="VENDOR")
                {
                    switch (prizeInfo.ToString())
                    {
                        case "GOLDEN_STAR_5000":
                            GameManager._theGamemanagerInstance.AddPremiumCoins(5000);
                            MonoBehaviour.print("5000 stars rewarded");
                            break;
                        case "SILVER_STAR_3000":
                            GameManager._theGamemanagerInstance.AddPremiumCoins(3000);
                            MonoBehaviour.print("3000 stars rewarded");
                            break;
                        case "BRONZE_STAR_1500":
                            GameManager._theGamemanagerInstance.AddPremiumCoins(1500);
                            MonoBehaviour.print("1500 stars rewarded");
                            break;
                        case "STARS":
                            GameManager._theGamemanagerInstance.AddPremiumCoins(1000);
                            MonoBehaviour.print("1000 stars rewarded");
                            break;
                        default:
                            MonoBehaviour.print("Incorrect  prize id so I cant do anything for you");
                            break;
                    }
                }
                else if (infotypre =="AMAZON_PHYSICAL")
                {
                    // For physical prizes, prizeInfo is opened as a web page.
                    Application.OpenURL(prizeInfo.ToString());
                }
                // Runs for every prize type and only after any coins were added, so the tournament
                // screens close once fulfilment has succeeded.
                GameManager._theGamemanagerInstance.GetComponent<AmazonToutnamentsStandard>().CloseAllTournamentStuff();

            }
            
        }
        else
        {
            // On error, nothing is parsed or credited and the screens stay open. A failed claim
            // shows the claim button again.
            if (action == "claim") ClaimButton.SetActive(true);
            Debug.Log("error je " + www.error + " " + www.text);/*something went wrong, 
                                         though  www.error is happening, still the results 
                                         gets returned*/
        }
    }

    public void FullFilePrize()
    {
        Debug.Log("full fill api call called");
        string url = BASE_API_URL + "prizes/fulfill";

        WWW www;
        var headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        headers.Add("x-api-key", currentapikey);
        headers.Add("session-Id", currentSessionID);
        string posttesty = "";

        // start your JSON response, as same time you can add a paramter, 
        //you can start building your JSON
        posttesty = "{";

        // lets add a field, the content, the content has to be placed between quotes, as same as the names: 

        posttesty += "\"awardedPrizeIds\"";

        // after the quote, between them, lets add the 2 points with are needed: 
        posttesty += ":";

        // we starting the array list, wher we want to show the atribute 1, atribute 2, etc: 
        posttesty += "[";

        //then we place the quote: 
        posttesty += "\"";

        // now we are introducing the content in the array list: 
        posttesty += prizeID;

        // again , the quotes to close the string: 
        posttesty += "\"";

        //close the array list, with no comma at the end: 
        posttesty += "]";

        // close the entire Json string: 
        posttesty += "}";



        Debug.Log("claim post data is " + posttesty);
        byte[] test = System.Text.Encoding.UTF8.GetBytes(posttesty);
        www = new WWW(url, test, headers);

        StartCoroutine(WaitForRequest(www,"finish"));
    }
}
