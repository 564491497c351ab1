/*
 * Connects a Unity scene to a remote tournament web service. It registers the device as a player,
 * opens a session, loads the current tournament, joins a match, submits scores, and shows
 * leaderboards and unclaimed prizes. Control moves as a chain of coroutines: Start registers or
 * authenticates, a successful register triggers auth, and a successful auth starts tournament
 * loading and a player-name update. The session id and session API key that auth returns are sent
 * as headers on every later request. The player token and match id are kept in PlayerPrefs, and
 * tournament state is shown by switching which button objects are active.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;
using UnityEngine.UI;

/// <summary>
/// Needs a CountDownTimer on the same GameObject, because SetupTimers fetches it with GetComponent
/// and uses it without a null check.
/// </summary>
public class AmazonToutnamentsStandard : MonoBehaviour {

    public GameObject tournamentButton;
    public GameObject tournamentButtonEntered;
    public GameObject tournamentButtonEnded;
    public GameObject tournamentButtonNoTournaments;
    public GameObject tournamentAvailableInfoPanel;
    public GameObject tournamentEnteredleaderboardPanel;
    public GameObject tournamentEndedPanel;
    public Canvas amazonTournamentsCanvas;
    public Text tournamtentTitleText;
    public Text tournamtentDescriptionText;
    public Transform leaderboardParent;
    public GameObject leaderboardPrefab;
    public GameObject leaderboardNoRank;
    public GameObject tournamentRewardPaneltext;
    /// <summary>
    /// Tournament start and end times in Unix seconds, after GetTournaments divides the server's
    /// millisecond values by 1000.
    /// </summary>
    private double _tournamentdateStart;
    /// <summary>
    /// SetupTimers overwrites this value with the seconds remaining, so it holds an absolute time
    /// only until that call.
    /// </summary>
    private double _tournamentdateEnd;
    public CountDownTimer countDownTimer;
    public string sessionId;
    public string sessionApiKey;
    public string playerToken;
    public string externalPlayerId;
    private string deviceOSType;
    private int sessionExpirationDate;
    private int cur_time;
    /// <summary>
    /// Sent as the x-api-key header only on register and auth, before a session API key exists;
    /// later calls send sessionApiKey instead.
    /// </summary>
    public readonly string gameApiKey = "YOUR_GAME_API_KEY";
    private const string BASE_API_URL = "https://api.amazonpinata.com/v1/";
    private const string API_REGISTER = "players/register";
    private const string API_PLAYER_AUTH = "players/auth";
    private const string API_TOURNAMENTS = "tournaments/";
    private const string API_MATCHES = "matches/";
    /// <summary>
    /// isPlayerTournament selects the URL branch in PlayerJoinTournament, and that method clears it
    /// again after each join request.
    /// </summary>
    public bool playerEnteredTournament;
    public bool isPlayerTournament;
    public string tournamentID;
    /// <summary>
    /// An empty matchId makes PlayerJoinTournament enter the tournament first; a set matchId makes
    /// it re-enter that match directly.
    /// </summary>
    public string matchId;
    public string accessKey;
    public string playerName;
    private int numberofTournaments;
    private string _tournamentId;
    public string[] prizes;
    public string wonPrizeID;
    public string finishedTournamentTitle;
    public string finishedTournamentPrizeDescription;
    public string finishedTournamentRank;
    /// <summary>
    /// The tournament score at the last submission; SubmitMatchScore uses it to skip calls whose
    /// score has not changed since then.
    /// </summary>
    public int lastScoresubmitted;
    /// <summary>
    /// Relative path of the next leaderboard page, as returned in the server's "next" field and
    /// appended to BASE_API_URL.
    /// </summary>
    public string next50 = string.Empty;
    private bool tryagain = true;
    /// <summary>
    /// Static, so every instance shares the value that the most recent Start call assigned.
    /// </summary>
    public static string advertisingId = null;
    /// <summary>
    /// Decides which step of the login chain to run. With no stored player token the device
    /// registers, and register then calls auth itself. With a token but no session id it runs auth
    /// only. A session id already set on the component skips both steps, and no tournaments are
    /// loaded from here.
    /// </summary>
    void Start()
    {
        isPlayerTournament = false;
        matchId = string.Empty;
        advertisingId = SystemInfo.deviceUniqueIdentifier;
        Debug.Log("### Start AzTester ... "+advertisingId);
        playerToken = PlayerPrefs.GetString("playerToken");
        // PlayerPrefs.GetString returns an empty string for a missing key, so a first launch takes
        // the register branch.
        if (playerToken == string.Empty || playerToken == null) {
            if(IsInternetAvailable()) PlayerRegister();
        } else {
            Debug.Log("### playerToken found");
            // sessionId is not read back from PlayerPrefs here, so on a fresh launch it holds only
            // the value set on the component.
            if (sessionId == string.Empty || sessionId == null) { 
                if (IsInternetAvailable()) PlayerAuth();   
            } else {
                Debug.Log("### session on : " + sessionId);
            }
        }
    }

    /// <summary>
    /// Stores the current Unix time in whole seconds in the cur_time field and logs it.
    /// </summary>
    public void CheckIfTimeExpieredForSession()
    {
        DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Subtracting the UTC epoch gives seconds since 1970; the cast to int drops the fractional
        // part.
        cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        Debug.Log("current time is " + cur_time);
    }
    /// <summary>
    /// Posts the device's advertisingId to the register endpoint. WaitForRequest then stores the
    /// returned token and moves on to auth.
    /// </summary>
    public void PlayerRegister()
    {
        Debug.Log("called PlayerRegister()  players/register");
        string url = BASE_API_URL + API_REGISTER;
        WWW easy;

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        headers.Add("x-api-key", gameApiKey);
                
        // The JSON is built by concatenation, so advertisingId goes into the body without
        // escaping.
        string ourPostData = "{\"advertisingId\":\""+advertisingId+"\"}";
        // Encoding.ASCII turns each non-ASCII character into '?' before the body is sent.
        Byte[] bytes = System.Text.Encoding.ASCII.GetBytes(ourPostData.ToCharArray());

        easy = new WWW(url,bytes, headers);
        StartCoroutine( WaitForRequest(easy, "register") );
    }

    /// <summary>
    /// Exchanges the stored player token for a session. The device type and build type are fixed
    /// strings, so every auth request reports the same platform and build.
    /// </summary>
    public void PlayerAuth()
    {
        Debug.Log("called PlayerAuth()");
        string url = BASE_API_URL + API_PLAYER_AUTH;
        WWW easy;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        headers.Add("x-api-key", gameApiKey);
        deviceOSType = "ANDROID";
        string appBuildType = "RELEASE";
        
        string ourPostData = "{\"playerToken\":\"" + playerToken + "\",\"advertisingId\":\"" + advertisingId + "\",\"appBuildType\":\"" + appBuildType + "\",\"deviceOSType\":\"" + deviceOSType + "\"}";
        Debug.Log("uredjaj je " + deviceOSType);
        Byte[] bytes = System.Text.Encoding.ASCII.GetBytes(ourPostData.ToCharArray());
        easy = new WWW(url, bytes, headers);
        StartCoroutine( WaitForRequest(easy, "auth") );
    }
    IEnumerator WaitForRequest(WWW www, string action)
    {
        yield return www;
        if (www.error == null) {
            
            UnityEngine.Debug.Log(action + " aztester:: WWW Ok!");
            var N = JSON.Parse(www.text);

            // After register, the token and external player id are saved to PlayerPrefs, so the
            // next launch goes straight to auth. PlayerAuth then runs immediately.
            if (action == "register") {
                Debug.Log("### register returned encryptedPlayerToken");
                playerToken = (string)N["playerToken"];
                externalPlayerId = (string)N["externalPlayerId"];
                PlayerPrefs.SetString("playerToken", playerToken);
                PlayerPrefs.SetString("externalPlayerId", externalPlayerId);
                PlayerAuth();
            } else if (action == "auth") {
                sessionId = (string)N["sessionId"];
                sessionApiKey = (string)N["sessionApiKey"];
                sessionExpirationDate = (int)N["sessionExpirationDate"];
                PlayerPrefs.SetString("sessionId", sessionId);
                PlayerPrefs.SetString("sessionApiKey", sessionApiKey);
                Debug.Log("sessionId "+sessionId);
                StartCoroutine(GetTournaments());
                UpdatePlayer();
                
            }
        }    
    }

    public void CheckTournaments()
    {
        StartCoroutine(GetTournaments());
    }
    /// <summary>
    /// Fetches the tournament list with the session headers and sets up the UI for the first
    /// tournament only.
    /// </summary>
    public IEnumerator GetTournaments ()
    {
        Debug.Log("called GetTournaments()session id is "+sessionId);
        using (UnityWebRequest request = UnityWebRequest.Get("https://api.amazonpinata.com/v1/tournaments/"))
        {
            request.SetRequestHeader("session-Id", sessionId);
            request.SetRequestHeader("x-api-key", sessionApiKey);
            yield return request.Send();
            if (request.isNetworkError)
            {
                Debug.Log(request.error);
            }
            else
            {
                Debug.Log("request handler get tournaments " + request.downloadHandler.text);
                var N = JSON.Parse(request.downloadHandler.text);
                // The body is parsed before this check. An empty body means no current tournament:
                // the join button is hidden, unclaimed prizes from ended tournaments are looked
                // up, and the no-tournaments button is shown.
                if (request.downloadHandler.text == string.Empty || request.downloadHandler.text == null)
                {
                    
                    Debug.Log("tournaments list empty");
                    tournamentButton.SetActive(false);
                    StartCoroutine("GetEndedTournaments");
                    tournamentButtonNoTournaments.SetActive(true);

                }
                else
                {
                    tournamentButtonNoTournaments.SetActive(false);

                    var _tournamentComponents = N["tournaments"];
                    numberofTournaments = N["tournaments"].Count;
                    // The loop bound is 1, so only the tournament at index 0 is read, whatever
                    // numberofTournaments holds.
                    for (int i = 0; i < 1; i++)
                    {
                        _tournamentId = N["tournaments"][i]["tournamentId"].Value;
                        bool _cantournamententered = N["tournaments"][i]["canEnter"].AsBool;
                        Debug.Log("number of tournaments pozivam id " + i + " turnir id " + _tournamentId + " can enter " + _cantournamententered);
                        tournamentID = _tournamentId;
                        tournamtentTitleText.text = N["tournaments"][i]["title"].Value;
                        tournamtentDescriptionText.text = N["tournaments"][i]["description"].Value;

                        double _tournamentdatedateEnd =   N["tournaments"][i]["dateEnd"].AsDouble;
                        Debug.Log("end date " + _tournamentdatedateEnd);

                        _tournamentdateStart = N["tournaments"][i]["dateStart"].AsDouble;
                        _tournamentdateEnd = N["tournaments"][i]["dateEnd"].AsDouble;
                        // The server sends milliseconds, so dividing by 1000 gives Unix seconds:
                        // for example, 1700000000000 becomes 1700000000.
                        _tournamentdateStart = _tournamentdateStart / 1000;
                        _tournamentdateEnd = _tournamentdateEnd / 1000;
                        // SetupTimers must follow the two assignments above, because it compares
                        // them with the current time and rewrites the end value.
                        SetupTimers();
                        // A tournament the player can enter shows the join button. One they cannot
                        // enter is looked up in GetMatches, which re-enters an existing match for
                        // that tournament.
                        if (_cantournamententered == true)
                        {
                           
                            tournamentButton.SetActive(true);
                            tournamentButtonEnded.SetActive(false);
                            tournamentButtonEntered.SetActive(false);
                        }
                        if (_cantournamententered == false)
                        {
                            StartCoroutine("GetMatches", _tournamentId);
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Starts the countdown only while the tournament is running. The timer is disabled first, so
    /// outside that window it stays off.
    /// </summary>
    public void SetupTimers()
    {
        
        DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // This local cur_time hides the field of the same name, so the field is left unchanged.
        int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        countDownTimer = this.GetComponent<CountDownTimer>();
        countDownTimer.enabled = false;

        // Both bounds are strict, so a current time exactly equal to the start or end leaves the
        // timer off.
        if (cur_time > _tournamentdateStart && cur_time < _tournamentdateEnd)
        { 

            countDownTimer.enabled = true;
            countDownTimer.counter = true;
            // Turns the absolute end time into seconds remaining: an end of 1000100 at a current
            // time of 1000000 gives 100 seconds for the timer.
            _tournamentdateEnd = _tournamentdateEnd - cur_time;
            countDownTimer.seconds = Convert.ToInt32(_tournamentdateEnd);
            countDownTimer.RestartTimer();

        }

    }
    /// <summary>
    /// Replaces the default stats-manager name (either casing shown) with a generated one, then
    /// sends whichever name is current to the server.
    /// </summary>
    public void UpdatePlayer()
    {
        if (SelroZa.GameManager._theGamemanagerInstance._statsManager.playerName == "LERPZ" || SelroZa.GameManager._theGamemanagerInstance._statsManager.playerName == "lerpz")
        {
            // Random.Range with int bounds excludes the maximum, so the suffix runs from 1000 to
            // 4999, giving names such as HelixPlayer1234.
            int randomnames = UnityEngine.Random.Range(1000, 5000);
            playerName = "HelixPlayer" + randomnames.ToString();

            SelroZa.GameManager._theGamemanagerInstance._statsManager.playerName = playerName;
        }
        // Started by name, so UpdatePlayerName must stay a method of this class with this exact
        // name.
        StartCoroutine("UpdatePlayerName");

    }
    /// <summary>
    /// Sends a PUT with the player's display name using the session headers. Only network errors
    /// are logged; HTTP error codes fall into the success log.
    /// </summary>
    public IEnumerator UpdatePlayerName()
    {
        string url = "https://api.amazonpinata.com/v1/players/";
        // The stats manager's name is sent. UpdatePlayer has put the generated name there in place
        // of the default.
        string ourPostData = "{\"playerName\":" + new JSONString(SelroZa.GameManager._theGamemanagerInstance._statsManager.playerName).ToString() + "}";

        // JSONString escapes the name for JSON, but the ASCII encoding still turns non-ASCII
        // characters into '?'.
        Byte[] myData = System.Text.Encoding.ASCII.GetBytes(ourPostData.ToCharArray());

        using (UnityWebRequest request = UnityWebRequest.Put(url, myData))
        {
            request.SetRequestHeader("Content-Type", "application/json");
            request.SetRequestHeader("session-Id", sessionId);
            request.SetRequestHeader("x-api-key", sessionApiKey);
            yield return request.Send();

            if (request.isNetworkError)
            {
                Debug.Log("tummyLog:: " + request.error);
            }
            else
            {
                Debug.Log("tummyLog:: player name done " + request.downloadHandler.text);
            }
        }
    }
    /// <summary>
    /// Joins the tournament in tournamentID, or re-enters a match that is already known. The score
    /// counter is reset only for a fresh join, so re-entering keeps the current tournament score.
    /// </summary>
    public void PlayerJoinTournament()
    {
        if (matchId == string.Empty || matchId == null)
        {
            SelroZa.GameManager._theGamemanagerInstance.tournamentScoreCount = 0;
            PlayerPrefs.SetInt("tournamentScoreCount", 0);
            string url = string.Empty;

            // For a standard tournament, the enter URL is built from tournamentID and sent with a
            // fixed access key.
            if (isPlayerTournament == false)
            {
                url = "https://" + "api.amazonpinata.com" + "/v1/tournaments/" + tournamentID + "/enter";
                accessKey = "DSLF";

                Debug.Log("player tournament entering kao i obicno");
            }
            WWW easy;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            headers.Add("Cache-Control", "no-cache");
            headers.Add("session-id", sessionId);
            headers.Add("x-api-key", sessionApiKey);

            // The access key goes into the JSON body by plain concatenation.
            string ourPostData = "{\"accessKey\":\"" + accessKey + "\"}";
            Byte[] bytes = System.Text.Encoding.ASCII.GetBytes(ourPostData.ToCharArray());
            easy = new WWW(url, bytes, headers);
            StartCoroutine(WaitForMatchRequest(easy, "joinmatch"));
            // Cleared right after the request is queued, so the next join uses the standard branch
            // unless something sets the flag again.
            isPlayerTournament = false;
        }
        else
        {
            // With a match id already known, the tournament-enter call is skipped and the match is
            // entered directly.
            StartCoroutine("EnterTheMatch", matchId);

            Debug.Log("#vracam nazad ");
        }
    
        

    }
    /// <summary>
    /// Waits for a match-related WWW request. For "joinmatch" it takes matchId from the response
    /// and chains into EnterTheMatch.
    /// </summary>
    private IEnumerator WaitForMatchRequest(WWW www, string action)
    {
       

        UnityEngine.Debug.Log(action + " cekam akciju");
        yield return www;
        if (www.error == null)
        {
            UnityEngine.Debug.Log(action + " aztester:: WWW Ok!: " + www.text + " a akcija je " + action);
            var N = JSON.Parse(www.text);
            // The match id is stored in the field before EnterTheMatch runs, so later joins take
            // the direct re-enter branch.
            if (action == "joinmatch")
            {
                matchId = N["matchId"].Value;
                Debug.Log("evo ga match id " + matchId);
                StartCoroutine("EnterTheMatch", matchId);

            } else if (action == "createPlayerTournament")
            {
                Debug.Log("aztester::createPlayerTournament " + www.text);
            }
            else
            {
                UnityEngine.Debug.Log("aztester:: WWW Error: " + www.error);
            }
        }
        else
        {
            UnityEngine.Debug.Log("aztester:: WWW Error: " + www.error+ " error text "+ www.text);
        }
        Debug.Log("odradih nesto");

    }
    /// <summary>
    /// Lists the player's matches and re-enters the one that belongs to the given tournament. The
    /// parameter hides the tournamentID field of the same name.
    /// </summary>
    public IEnumerator GetMatches(string tournamentID)
    {
        using (UnityWebRequest request = UnityWebRequest.Get("https://api.amazonpinata.com/v1/matches/"))
        {
            request.SetRequestHeader("session-Id", sessionId);
            request.SetRequestHeader("x-api-key", sessionApiKey);
            yield return request.Send();
            if (request.isNetworkError)
            {
                Debug.Log(request.error);
            }
            else
            {
                Debug.Log("get matches id requested  " + request.downloadHandler.text);
                var N = JSON.Parse(request.downloadHandler.text);
                if (N == string.Empty || N == null)
                {
                    Debug.Log("tournament data empty");
                }else
                {
                    var _matches = N["matches"];
                    int _matchesnumber = N["matches"].Count;
                    bool matchFound = false;
                    int matchsinglenumber = 0;
                    // Every match is checked and the index is overwritten on each hit, so if
                    // several matches share the tournament id, the last one in the list is used.
                    for (int i =0; i< _matchesnumber; i++)
                    {
                        if (tournamentID == N["matches"][i]["tournamentId"].Value)
                        {
                            matchFound = true;
                            matchsinglenumber = i;
                        }
                        
                    }
                    // With no matching match, nothing changes in the UI and the enter calls are
                    // not made.
                    if (matchFound == true)
                    {
                        matchId = N["matches"][matchsinglenumber]["matchId"].Value;
                        StartCoroutine("EnterTheMatch", matchId);
                        Debug.Log("evo ga info za matches za torunament id " + tournamentID + " broj meceva je " + _matchesnumber);

                    }else
                    {
                        Debug.Log("no match id exists");
                    }
                }

            }
        }
    }
    /// <summary>
    /// Posts to the match's enter endpoint with an empty form; the Content-Type header set below
    /// replaces the form's own type. Unlike most calls here, HTTP error codes also count as
    /// failure.
    /// </summary>
    private IEnumerator EnterTheMatch(string matchId)
    {
        WWWForm form = new WWWForm();
        using (UnityWebRequest request = UnityWebRequest.Post("https://api.amazonpinata.com/v1/matches/" + matchId + "/enter", form))
        {
            request.SetRequestHeader("Content-Type", "application/json");
            request.SetRequestHeader("session-id", sessionId);
            request.SetRequestHeader("x-api-key", sessionApiKey);
            yield return request.Send();

            Debug.Log("enter match post request  " + request.downloadHandler.text);
            var entermatchData = JSON.Parse(request.downloadHandler.text);
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log(request.error);
            }
            else
            {
                Debug.Log("### join match now  now and enter level");

                // Saved under "matchId" because SubmitScore reads the match id back from
                // PlayerPrefs, not from the field.
                PlayerPrefs.SetString("matchId", matchId);
                tournamentButton.SetActive(false);
                tournamentButtonEntered.SetActive(true);
                tournamentButtonEnded.SetActive(false);
                tournamentAvailableInfoPanel.SetActive(false);
                tournamentButtonNoTournaments.SetActive(false);
                // The game manager is switched into tournament mode only when it is not in it
                // already, so re-entering does not activate it twice.
                if (SelroZa.GameManager._theGamemanagerInstance.tournamentActive == false) SelroZa.GameManager._theGamemanagerInstance.ActivateTournament();
            }

        }
    }

    /// <summary>
    /// Throttles score submissions. The call returns early when the score equals the last submitted
    /// one. Otherwise a shared counter goes up by one, and a submission is sent only when it
    /// reaches 1, 4, 7 or 12. At 14 the counter returns to 0, so four submissions happen per
    /// fourteen counted calls.
    /// </summary>
    public void SubmitMatchScore()
    {
        // lastScoresubmitted changes only when a submission is sent, so a changed score that was
        // not sent still counts on the following calls.
        if (SelroZa.GameManager._theGamemanagerInstance.tournamentScoreCount == lastScoresubmitted)
        {
            
            return;
        }else
        {
            SelroZa.GameManager._theGamemanagerInstance.previousTournamentScore = SelroZa.GameManager._theGamemanagerInstance.previousTournamentScore + 1;
            // Example trace: counter values 1, 4, 7 and 12 submit; values 2, 3, 5, 6, 8 to 11 and
            // 13 do not.
            if (SelroZa.GameManager._theGamemanagerInstance.previousTournamentScore == 1 || SelroZa.GameManager._theGamemanagerInstance.previousTournamentScore == 4 || SelroZa.GameManager._theGamemanagerInstance.previousTournamentScore == 7 || SelroZa.GameManager._theGamemanagerInstance.previousTournamentScore == 12)
            {
                StartCoroutine("SubmitScore", SelroZa.GameManager._theGamemanagerInstance.tournamentScoreCount);
                lastScoresubmitted = SelroZa.GameManager._theGamemanagerInstance.tournamentScoreCount;
             
                Debug.Log("submitujem score");
            }
            if (SelroZa.GameManager._theGamemanagerInstance.previousTournamentScore == 14) SelroZa.GameManager._theGamemanagerInstance.previousTournamentScore = 0;

        }
        

    }
    /// <summary>
    /// PUTs one integer score to the match's score endpoint, then reloads the tournaments so the
    /// buttons and timer reflect the server state.
    /// </summary>
    IEnumerator SubmitScore(int scorenumber)
    {
    
        // The field is refreshed from PlayerPrefs, so this coroutine uses the match id that
        // EnterTheMatch last saved.
        matchId = PlayerPrefs.GetString("matchId");
        string url = "https://api.amazonpinata.com/v1/matches/" + matchId + "/score";
        string ourPostData = "{";
        ourPostData += "\"score\"";
        ourPostData += ":";
        // The int is appended in its decimal form, so a score of 42 gives the body {"score":42}.
        ourPostData += scorenumber;
        ourPostData += "}";
   
        Byte[] myData = System.Text.Encoding.UTF8.GetBytes(ourPostData);

        using (UnityWebRequest request = UnityWebRequest.Put(url, myData))
        {
            request.SetRequestHeader("Content-Type", "application/json");
            request.SetRequestHeader("session-Id", sessionId);
            request.SetRequestHeader("x-api-key", sessionApiKey);
            yield return request.Send();
            
            if (request.isNetworkError)
            {
                Debug.Log(request.error);

            }
            else
            {
                Debug.Log("tournament id requested   " + request.downloadHandler.text);
            }
            // Runs after both success and failure, so the tournament UI refreshes even when the
            // score was not stored.
            StartCoroutine("GetTournaments");
        }


    }

    /// <summary>
    /// Looks for matches with unclaimed prizes (up to 15 in the request) and follows up on the
    /// first one only.
    /// </summary>
    public IEnumerator GetEndedTournaments()
    {
        Debug.Log("#calling function GetEndedTournaments");
        using (UnityWebRequest request = UnityWebRequest.Get("https://api.amazonpinata.com/v1/matches/?filterBy=unclaimed-prizes&limit=15"))
        {
            request.SetRequestHeader("session-Id", sessionId);
            request.SetRequestHeader("x-api-key", sessionApiKey);
            yield return request.Send();
            if (request.isNetworkError)
            {
                Debug.Log("#calling GetEndedTournaments tournaments error in ww request network " + request.error);
            }
            else
            {
                Debug.Log("#calling GetEndedTournaments ended tournament success data pe parsa " + request.downloadHandler.text);
                var N = JSON.Parse(request.downloadHandler.text);
                Debug.Log("#calling GetEndedTournaments ended tournament success data AFTER PARSE " + (string)N);
                // An empty body shows the no-tournaments button. Any other body switches to the
                // ended-tournament button and takes the game manager out of tournament mode.
                if (request.downloadHandler.text == string.Empty || request.downloadHandler.text == null)
                {
                    Debug.Log("#calling GetEndedTournaments there are no tournaments " + request.downloadHandler.text);
                    tournamentButtonNoTournaments.SetActive(true);
                }
                else
                {
                    tournamentButton.SetActive(false);
                    tournamentButtonEntered.SetActive(false);
                    tournamentButtonEnded.SetActive(true);
                    tournamentButtonNoTournaments.SetActive(false);
                    
                    Debug.Log("#calling GetEndedTournaments ended tournaments and there is tournament in here");
                    SelroZa.GameManager._theGamemanagerInstance.tournamentActive = false;
                    var _matchpriorityarray = N["matches"];
                    int _matchpriorityarraycount = N["matches"].Count;
                    Debug.Log("#calling GetEndedTournaments ended tournaments ima nestoo meceva " + (string)_matchpriorityarray);


                    // Only index 0 is read. Its matchId, not its tournament id, is passed on to
                    // GetMatchesRewards, whose parameter receives a match id despite its name.
                    for (int i = 0; i < 1; i++)
                    {
                        _tournamentId = N["matches"][i]["tournamentId"].Value;
                        string matchsttr = N["matches"][i]["matchId"].Value;
                        Debug.Log("evo ga match id " + N["matches"][i]["matchId"].Value);
                        StartCoroutine("GetMatchesRewards", matchsttr);
                    }

                }

            }
        }
    }
    /// <summary>
    /// Loads one match by id and reads its first awarded prize. The prize title, description and id
    /// are kept for ShowEndedPanel.
    /// </summary>
    public IEnumerator GetMatchesRewards(string _tournamentId)
    {
        using (UnityWebRequest request = UnityWebRequest.Get("https://api.amazonpinata.com/v1/matches/" + _tournamentId))
        {
            request.SetRequestHeader("session-Id", sessionId);
            request.SetRequestHeader("x-api-key", sessionApiKey);
            yield return request.Send();
            if (request.isNetworkError)
            {
                Debug.Log(request.error);
            }
            else
            {
                Debug.Log("get matches id requested  " + request.downloadHandler.text);
                var N = JSON.Parse(request.downloadHandler.text);
                if (N == string.Empty || N == null)
                {
                    Debug.Log("match data empty");
                    tournamentButtonEnded.SetActive(false);
                }
                else
                {
                    // Overwrites the shared matchId field, so GetLeaderBoardsForPrize, started
                    // below, requests the leaderboard of this ended match.
                    matchId = (string)N["matchId"];
                    var rewardedPriorites = N["awardedPrizes"];
                    
                    // Only the first entry of awardedPrizes is read; any further prizes are
                    // ignored.
                    string awardedprizeId = N["awardedPrizes"][0]["awardedPrizeId"].Value;
                    string awardeddescription = N["awardedPrizes"][0]["description"].Value;
                    string awardedprizeInfoType = N["awardedPrizes"][0]["prizeInfoType"].Value;
                    string awardedprizeTitle = N["awardedPrizes"][0]["prizeTitle"].Value;
                    string awardedprizeStatus = N["awardedPrizes"][0]["status"].Value;
                    finishedTournamentTitle = awardedprizeTitle;
                    finishedTournamentPrizeDescription = awardeddescription;
                    wonPrizeID = awardedprizeId;

                    Debug.Log("evo match tu su i nagrade match info  A rewarded je prizeid " + awardedprizeId + " description " + awardeddescription + " prizeInfoType " + awardedprizeInfoType + " prizeTitle " + awardedprizeTitle + " status " + awardedprizeStatus);

                    // SimpleJSON's ToString gives the node as JSON text with its quotes, so the
                    // comparison string includes them.
                    if (N["awardedPrizes"][0]["status"].ToString() == "\"UNCLAIMED\"")
                    {
                        tournamentButton.SetActive(false);
                        tournamentButtonEntered.SetActive(false);
                        tournamentButtonEnded.SetActive(true);
                        StartCoroutine("GetLeaderBoardsForPrize");
                    }
                    else
                    {

                        tournamentButtonEnded.SetActive(false);
                    }
                    

                }

            }
        }
    }
    /// <summary>
    /// Rebuilds the leaderboard list for the current matchId. It shows the first 25 rows plus the
    /// player's own row if it is ranked lower, and pages onward when the player is not on this
    /// page.
    /// </summary>
    private IEnumerator GetLeaderBoards()
    {

        using (UnityWebRequest request = UnityWebRequest.Get("https://api.amazonpinata.com/v1/matches/" + matchId  + "/leaderboard"))
        {
            request.SetRequestHeader("session-Id", sessionId);
            request.SetRequestHeader("x-api-key", sessionApiKey);
            yield return request.Send();

            var childs = leaderboardParent.transform.childCount;
            // The old rows are destroyed before the response is checked, so the list is cleared
            // even when the request fails. Unity defers Destroy to the end of the frame, which
            // keeps this foreach over the children valid.
            foreach (Transform child in leaderboardParent.transform)
            {
                Destroy(child.gameObject);
            }
            
            if (request.isNetworkError)
            {
            }
            else
            {
                var N = JSON.Parse(request.downloadHandler.text);
                Debug.Log("leaderboard data " + request.downloadHandler.text);
                if (request.downloadHandler.text == string.Empty || request.downloadHandler.text == null)
                {
                    Debug.Log("tournament data empty");
                    tournamentEnteredleaderboardPanel.SetActive(true);
                    leaderboardNoRank.SetActive(true);

                }
                else
                {
                    Debug.Log("#leaderboard evo ga info za leaderboard" + N["message"].Value);
                    // A "matchId is invalid" message stops the coroutine here. The rows are
                    // already gone and the leaderboard panel is not shown.
                    if (N["message"].Value == "matchId is invalid") yield break;
                    leaderboardNoRank.SetActive(false);
                    var _leaderboardData = N["leaderboard"];
                    int _leaderknumber = N["leaderboard"].Count;
                    Debug.Log("broj playera za highscore je " + _leaderknumber);
                    bool playerValueFound = false;
                    for (int i = 0; i < _leaderknumber; i++)
                    {
                        // Rows 0 to 24 are shown for everyone. After that, only the current
                        // player's row is added, and that branch also records their rank in
                        // finishedTournamentRank. For example, 40 entries with the player at index
                        // 31 give 26 rows.
                        if (i < 25)
                        {
                            GameObject temporaryElement = (GameObject)Instantiate(leaderboardPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                            temporaryElement.transform.SetParent(leaderboardParent.transform, false);
                            SetupLeaderBoardElement temporaryElementSetup = temporaryElement.GetComponent<SetupLeaderBoardElement>();
                            temporaryElementSetup.ranknumber.text = N["leaderboard"][i]["rank"].Value;
                            temporaryElementSetup.matchId = matchId;
                            temporaryElementSetup.playername.text = N["leaderboard"][i]["playerName"].Value;
                            temporaryElementSetup.score.text = N["leaderboard"][i]["score"].Value;
                            temporaryElementSetup.isCurrentPlayer = N["leaderboard"][i]["isCurrentPlayer"].AsBool;
                            if (N["leaderboard"][i]["isCurrentPlayer"].AsBool)
                            {
                                playerValueFound = true;
                            }
                            temporaryElement.SetActive(true);
                        }
                        else if (N["leaderboard"][i]["isCurrentPlayer"].AsBool)
                        {
                            GameObject temporaryElement = (GameObject)Instantiate(leaderboardPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                            temporaryElement.transform.SetParent(leaderboardParent.transform, false);
                            SetupLeaderBoardElement temporaryElementSetup = temporaryElement.GetComponent<SetupLeaderBoardElement>();
                            temporaryElementSetup.ranknumber.text = N["leaderboard"][i]["rank"].Value;
                            temporaryElementSetup.rank = N["leaderboard"][i]["rank"].Value;
                                finishedTournamentRank = temporaryElementSetup.rank;
                            temporaryElementSetup.playername.text = N["leaderboard"][i]["playerName"].Value;
                            temporaryElementSetup.score.text = N["leaderboard"][i]["score"].Value;
                            temporaryElementSetup.isCurrentPlayer = N["leaderboard"][i]["isCurrentPlayer"].AsBool;
                            playerValueFound = true;
                            temporaryElement.SetActive(true);
                        }
                    
                    }
                    // The panel is shown even when the leaderboard array is empty.
                    tournamentEnteredleaderboardPanel.SetActive(true);

                    // A further page is fetched only when the player was not on this page, so the
                    // search for their row continues one page at a time.
                    next50 = N["next"].Value;
                    if(next50 != string.Empty && next50 != null)
                    {
                        if (playerValueFound == false) StartCoroutine("GetLeaderBoardsNext50", next50);
                    }
                    Debug.Log("debug next50 "+ next50);
                }
            }
        }
    }
    /// <summary>
    /// Fetches one more leaderboard page and adds only the current player's row from it. If the
    /// player is still missing, it starts itself again for the following page.
    /// </summary>
    private IEnumerator GetLeaderBoardsNext50(string next)
    {

        // next is a path relative to the API base, so the page URL is BASE_API_URL followed by
        // that path.
        using (UnityWebRequest request = UnityWebRequest.Get(BASE_API_URL + next))
        {
            request.SetRequestHeader("session-Id", sessionId);
            request.SetRequestHeader("x-api-key", sessionApiKey);
            yield return request.Send();

            if (request.isNetworkError)
            {
            }
            else
            {
                var N = JSON.Parse(request.downloadHandler.text);
                Debug.Log("leaderboard data " + request.downloadHandler.text);
                if (request.downloadHandler.text == string.Empty || request.downloadHandler.text == null)
                {
                    yield break;

                }
                else
                {
                    Debug.Log("#leaderboard2 evo ga info za leaderboard" + N["message"].Value);
                    if (N["message"].Value=="matchId is invalid") yield break;
                    leaderboardNoRank.SetActive(false);

                    var _leaderboardData = N["leaderboard"];
                    int _leaderknumber = N["leaderboard"].Count;
                    Debug.Log("broj playera za highscore je " + _leaderknumber);
                    bool playerValueFound = false;
                    for (int i = 0; i < _leaderknumber; i++)
                    {

                        // Rows for other players on later pages are skipped, so a page adds at
                        // most the player's own rows to the list.
                        if (N["leaderboard"][i]["isCurrentPlayer"].AsBool)
                        {
                            GameObject temporaryElement = (GameObject)Instantiate(leaderboardPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                            temporaryElement.transform.SetParent(leaderboardParent.transform, false);
                            SetupLeaderBoardElement temporaryElementSetup = temporaryElement.GetComponent<SetupLeaderBoardElement>();
                            temporaryElementSetup.ranknumber.text = N["leaderboard"][i]["rank"].Value;
                            temporaryElementSetup.rank = N["leaderboard"][i]["rank"].Value;
                                finishedTournamentRank = temporaryElementSetup.rank;
                            temporaryElementSetup.playername.text = N["leaderboard"][i]["playerName"].Value;
                            temporaryElementSetup.score.text = N["leaderboard"][i]["score"].Value;
                            temporaryElementSetup.isCurrentPlayer = N["leaderboard"][i]["isCurrentPlayer"].AsBool;
                            playerValueFound = true;
                            temporaryElement.SetActive(true);
                        }
                    }

                    // The paging chain stops when the player is found, when the server answers
                    // "Missing Authentication Token", or when "next" is empty or a single space.
                    if(playerValueFound == false && N["message"].Value != "Missing Authentication Token")
                    {

                        if (N["next"].Value != string.Empty && N["next"].Value != null && N["next"].Value != " ")
                        {
                            next50 = N["next"].Value;

                            Debug.Log("next is now " + next + " next i value koji dobija je " + N["next"].Value);
                            if (next50 != string.Empty && next50 != null)
                            {
                                StartCoroutine("GetLeaderBoardsNext50", next50);
                            }
                        }


                    }
                }
            }
        }
    }
    /// <summary>
    /// Only writes a log line.
    /// </summary>
    public void ClaimPrize()
    {
        Debug.Log("Amazon claim prize");
    }

    public void ShowInfoPanel()
    {

    }
    /// <summary>
    /// Submits the score and starts the leaderboard fetch, then stops the game. Both requests are
    /// started in the same call, with nothing that orders one after the other.
    /// </summary>
    public void ShowLeaderBoardPanel()
    {
        // GetComponent returns the first component of this type on the GameObject, which is this
        // one when only one is attached.
        this.GetComponent<AmazonToutnamentsStandard>().SubmitMatchScore();
        StartCoroutine("GetLeaderBoards");
        SelroZa.GameManager._theGamemanagerInstance.StopGame();
    }
    /// <summary>
    /// Fills the ended-tournament panel from values set earlier by GetMatchesRewards and a
    /// leaderboard fetch. It passes the session credentials along with them, then calls
    /// SetupTextFields once every field is set.
    /// </summary>
    public void ShowEndedPanel()
    {
        amazonTournamentsCanvas.enabled = true;
        tournamentEndedPanel.SetActive(true);
        AmazonStupEndedPanel temporaryElementSetup = tournamentEndedPanel.GetComponent<AmazonStupEndedPanel>();
        temporaryElementSetup.tournamentTitle = finishedTournamentTitle;
        // If no leaderboard fetch has set finishedTournamentRank, the text ends with whatever that
        // field holds.
        temporaryElementSetup.tournamentRank = "You finished tournement at spot #" + finishedTournamentRank;
        temporaryElementSetup.tournamentReward = finishedTournamentPrizeDescription;
        temporaryElementSetup.prizeID = wonPrizeID;
        temporaryElementSetup.currentSessionID = sessionId;
        temporaryElementSetup.currentapikey = sessionApiKey;
        temporaryElementSetup.SetupTextFields();
    }
    /// <summary>
    /// Reads only the player's rank from the first leaderboard page of the ended match and stores
    /// it for ShowEndedPanel; it creates no UI rows.
    /// </summary>
    private IEnumerator GetLeaderBoardsForPrize()
    {

        using (UnityWebRequest request = UnityWebRequest.Get("https://api.amazonpinata.com/v1/matches/" + matchId + "/leaderboard"))
        {
            request.SetRequestHeader("session-Id", sessionId);
            request.SetRequestHeader("x-api-key", sessionApiKey);
            yield return request.Send();

            if (request.isNetworkError)
            {
            }
            else
            {
                var N = JSON.Parse(request.downloadHandler.text);
                Debug.Log("leaderboard data " + request.downloadHandler.text);
                if (request.downloadHandler.text == string.Empty || request.downloadHandler.text == null)
                {
                    
                }
                else
                {
                    Debug.Log("prize debug evo ga info za leaderboard" + N["message"].Value);
                    if (N["message"].Value == "matchId is invalid") yield break;
                    
                    var _leaderboardData = N["leaderboard"];
                    int _leaderknumber = N["leaderboard"].Count;
                    Debug.Log("prize debug broj playera za highscore je " + _leaderknumber);
                    // If the player appears more than once, the last match wins. If they are not
                    // on this page, finishedTournamentRank keeps its earlier value.
                    for (int i = 0; i < _leaderknumber; i++)
                    {

                        if (N["leaderboard"][i]["isCurrentPlayer"].AsBool)
                        {
                                finishedTournamentRank = N["leaderboard"][i]["rank"].Value;
                            
                        }
                    }

                }
            }
        }
    }
    /// <summary>
    /// Hides every tournament button and panel, shows the reward text object, and tells the game
    /// manager to leave tournament mode.
    /// </summary>
    public void CloseAllTournamentStuff()
    {
        tournamentButton.SetActive(false);
        tournamentButtonEntered.SetActive(false);
        tournamentButtonEnded.SetActive(false);
        tournamentAvailableInfoPanel.SetActive(false);
        tournamentEnteredleaderboardPanel.SetActive(false);
        tournamentEndedPanel.SetActive(false);
        tournamentRewardPaneltext.SetActive(true);
        SelroZa.GameManager._theGamemanagerInstance.DeActivateTournament();
    }

    /// <summary>
    /// Checks connectivity by resolving a well-known host name with DNS. The lookup is synchronous,
    /// so the calling frame waits for it.
    /// </summary>
    public bool IsInternetAvailable()
    {
        try
        {
            // Only a SocketException is turned into false; any other exception from the lookup
            // propagates to the caller.
            Dns.GetHostEntry("www.google.com");
            return true;
        }
        catch(System.Net.Sockets.SocketException)
        {
            return false;
        }
    }
}
