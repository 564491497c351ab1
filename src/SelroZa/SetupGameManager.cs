/*
 * Builds and rebuilds a vertical spiral of platform pieces, and keeps the player ball, the cameras
 * and the fever meter in step with it. Generatelevel first fills the generatedLevel list with
 * piece codes. Each code is rolled from a range that widens with player level, then corrected
 * against the previous code and the entry's position. It then walks the list and places each
 * prefab 0.3 higher and 20 degrees further round under parentRotate. The placement cursor
 * (previousYPosition and rotateAngleStart) is shared state that SetupStartGameObject resets, so
 * that reset must come before any build. RestartLevel rebuilds from the stored list, and
 * SetupFeverPowerUpSlider counts pickups until GenerateFireModeLevel swaps in a layout made only
 * of star pieces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using GameAnalyticsSDK;
using System;


namespace SelroZa
{


    /// <summary>
    /// Holds all level-building state on one component. The GameManager singleton supplies
    /// playerLevel, allowJump and the tournament flag, and every build method reads and writes the
    /// same cursor fields declared below.
    /// </summary>
    public class SetupGameManager : MonoBehaviour
    {
        /// <summary>
        /// Ball prefabs indexed by the saved PlayerPrefs int "gameBalls". GetInt returns 0 for a
        /// missing key, so the array needs at least one entry and the saved index must stay within
        /// its length.
        /// </summary>
        public GameObject[] gameBalls;

        #region UIVariables
        /// <summary>
        /// Shows currentFeverPower divided by sliderFeverPowerMax as a 0 to 1 fraction; for
        /// example, 4 pickups against a cap of 10 show 0.4.
        /// </summary>
        public Slider feeverPowerSlider;
        /// <summary>
        /// Pickup count toward fever. It rises by exactly 1 per call, so it meets the whole-number
        /// threshold checks in SetupFeverPowerUpSlider exactly.
        /// </summary>
        public float currentFeverPower;
        public bool enteringEnd;

        #endregion
        #region GamePlayVariablesSetup
        public SetupSkybox _skyboxSetup;
        public bool fireMode;
        /// <summary>
        /// Pickups needed for fever. Start loads it from PlayerPrefs and raises it to at least 10,
        /// and each fever adds 1 up to a ceiling of 25.
        /// </summary>
        public float sliderFeverPowerMax = 10;

        public float timeForlevel = 30;
        #endregion

        #region Canvas
        public Text currentLevel;
        public Text timerText;
        #endregion

        #region VirtualCameras
        /// <summary>
        /// The three virtual cameras are retargeted to each newly spawned player, so every camera
        /// always follows the current ball instance.
        /// </summary>
        public CinemachineVirtualCamera virtualCamera;
        public CinemachineVirtualCamera fiverModevirtualCamera;
        public CinemachineVirtualCamera endfocusVirtualCamera;
        #endregion

        public GameObject fiverModeCanvasObject;

        /// <summary>
        /// Both ball fields are overwritten with the spawned player's "ball" and "Feverball"
        /// children on every spawn, replacing whatever the inspector held.
        /// </summary>
        public GameObject normalBall;
        public GameObject feverBall;

        public GameObject fevereffect;

        #region Animators
        public Animator levelCanvasAnimator;
        #endregion
        #region GameObjects
        public GameObject clickButton;
        public Transform ballObject;
        public GameObject createdPlayer;
        public GameObject playerGameObject;
        public Transform playerParentGameObject;


        public GameObject gameMidHelixObject;
        public GameObject gameSwoopObject;

        /// <summary>
        /// Every placed piece is parented to parentRotate. The clearing loops destroy the children
        /// of parentRotateParentTransform, and its rotation is reset before each build.
        /// </summary>
        public GameObject parentRotate;
        public Transform parentRotateParentTransform;

        /// <summary>
        /// Private and not assigned in this class, so it keeps its default of 0 and every piece is
        /// placed at x = 0.
        /// </summary>
        private float xPositionElement;


        #region StartingObject
        public GameObject gameStartObject;
        #endregion

        #region ElemetsForlevel
        public GameObject level_ground_0_empty;
        public GameObject level_ground_1;
        public GameObject level_ground_2_with_1_star;
        public GameObject level_ground_2_with_1_star_float;
        public GameObject level_ground_3_with_2_star;
        public GameObject level_ground_4_with_3_star;
        public GameObject level_ground_5_with_blue_star;
        public GameObject level_ground_moving;
        public GameObject level_ground_moving_scaling;
        public GameObject level_ground_breakable;
        public GameObject level_ground_jumpad;




        public GameObject level_enemy_static;
        public GameObject level_enemy_moving_scaling;
        #endregion

        #region ElemetsForFeverMode

        public GameObject feverModeStartObject;
        public GameObject feverModeEndObject;
        public GameObject level_feverModeStars;

        #endregion


        public GameObject winParticles;
        public GameObject gameEndObject;
        /// <summary>
        /// Scratch holder for the code being decided in the roll loops; it keeps its last value
        /// between calls.
        /// </summary>
        private int random;

        /// <summary>
        /// The code list of the last build, one GeneratedLevel per entry. RestartLevel rebuilds
        /// from it, so it outlives the pieces it describes.
        /// </summary>
        List<GeneratedLevel> generatedLevel = new List<GeneratedLevel>();

        public GameObject rotateManager;

        /// <summary>
        /// Vertical gap added before each entry is placed.
        /// </summary>
        float yPositionIncrease = 0.3f;

        /// <summary>
        /// Height cursor. Builds start it at 3.1 and add 0.3 per entry, plus 5 more after a jump
        /// pad.
        /// </summary>
        float previousYPosition = 3.1f;

        float countHelixed = 120f;

        /// <summary>
        /// Angle added after each placed piece. Because it is negative, the spiral turns one way
        /// throughout.
        /// </summary>
        float rotateAngle = -20f;

        /// <summary>
        /// Angle cursor for the next piece, reset to -10 before each build.
        /// </summary>
        float rotateAngleStart = -10f;

        /// <summary>
        /// Final, corrected code of the previous entry, which the adjacency rules in Generatelevel
        /// compare against.
        /// </summary>
        int previousRandom = 0;



        #endregion

        public Text currentLevelNumber;

        /// <summary>
        /// Whether a code 8 has been kept in the current roll, and at which index. Together they
        /// allow another 8 only once more than 36 entries have passed.
        /// </summary>
        bool spawnedplatform8 = false;
        int platform8 = 0;


        private void Start()
        {
            levelCanvasAnimator.SetTrigger("start");

            // Builds the first level before the fever cap is read. Nothing in SetupGameNow touches
            // the fever fields, so the order between the two does not change the result.
            SetupGameNow();


            clickButton.SetActive(false);
            // Jumping stays off until WaitCountDown, started below, turns it back on after 1.2
            // seconds.
            GameManager._theGamemanagerInstance.allowJump = false;

            // GetFloat returns 0 for a missing key, so a first run reads 0; the check below then
            // lifts the value to 10 and saves it.
            sliderFeverPowerMax = PlayerPrefs.GetFloat("sliderFeverPowerMax");
            StartCoroutine("WaitCountDown");
            if (sliderFeverPowerMax < 10)
            {
                sliderFeverPowerMax = 10;
                PlayerPrefs.SetFloat("sliderFeverPowerMax", 10);
            }
            // Syncs the slider with whatever count the component starts with.
            feeverPowerSlider.value = (currentFeverPower / sliderFeverPowerMax);

        }

        #region feverPowerUpBar
        /// <summary>
        /// Called once per fever pickup. With a cap of 10, the ninth call makes the count 9, which
        /// equals cap minus 1, so the player's PrepareForFever runs. The tenth call makes it 10, so
        /// the count and the slider reset to 0, the fever layout is built, and the cap becomes 11
        /// and is saved.
        /// </summary>
        public void SetupFeverPowerUpSlider()
        {

            currentFeverPower += 1;
            feeverPowerSlider.value = (currentFeverPower / sliderFeverPowerMax);

            // Fires only on the single step just before the threshold, to prepare the player one
            // pickup ahead of fever.
            if (currentFeverPower == sliderFeverPowerMax - 1)
            {
                // The current player must carry PrepareForFeaverMode; GetComponent returns null
                // otherwise, and the call throws.
                createdPlayer.GetComponent<PrepareForFeaverMode>().PrepareForFever();
            }

            if (currentFeverPower >= sliderFeverPowerMax)
            {
                // Reset before the fever build so the meter shows empty during fever.
                currentFeverPower = 0;
                feeverPowerSlider.value = (currentFeverPower);

                // Replaces the player and every placed piece with the fever run.
                GenerateFireModeLevel();

                // Each fever makes the next one need one more pickup. For example, 24 becomes 25,
                // and 25 stays at 25.
                sliderFeverPowerMax++;
                if (sliderFeverPowerMax > 25)
                {
                    sliderFeverPowerMax = 25;
                }
                // Persisted so the raised cap survives to the next Start.
                PlayerPrefs.SetFloat("sliderFeverPowerMax", sliderFeverPowerMax);
            }
        }
        #endregion

        void Update()
        {

        }

        #region Coroutines
        /// <summary>
        /// Hides the win effect 3 seconds after SetupStartGameObject starts this timer.
        /// </summary>
        IEnumerator WaitCountDownparticles()
        {
            yield return new WaitForSeconds(3.0f);
            winParticles.SetActive(false);
        }

        /// <summary>
        /// Re-enables jumping after 1.2 seconds. Several callers switch jumping off and start this
        /// timer so input waits out the intro or transition.
        /// </summary>
        IEnumerator WaitCountDown()
        {
            yield return new WaitForSeconds(1.2f);
            GameManager._theGamemanagerInstance.allowJump = true;

        }
        #endregion

        #region SetupLevelFlow
        /// <summary>
        /// Entry point for a fresh level. It ends fever state, swaps the skybox and clears the old
        /// pieces. SetupStartGameObject then resets the placement cursor and spawns the player, and
        /// Generatelevel builds from that reset cursor. Without the reset, Generatelevel would
        /// start from wherever the previous build left previousYPosition and rotateAngleStart.
        /// </summary>
        public void SetupGameNow()
        {
            fireMode = false;
            fevereffect.SetActive(false);
            _skyboxSetup.SetSkyBox();
            timeForlevel = 30;
            // Unity's Destroy takes effect at the end of the frame, so the old children still
            // exist while the new pieces are being added.
            foreach (Transform child in parentRotateParentTransform)
            {
                GameObject.Destroy(child.gameObject);
            }

            SetupStartGameObject();
            Generatelevel();
            currentLevel.text = GameManager._theGamemanagerInstance.playerLevel.ToString();





            // Reports a progression start to GameAnalytics for each new level.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "game");
            enteringEnd = false;


            // Sets time back to normal speed, so the new run is neither paused nor slowed.
            Time.timeScale = 1;

        }

        /// <summary>
        /// Replaces the player with a fresh copy of the selected ball at the fixed start point,
        /// points all three cameras at it and shows the normal ball child. The prefab needs direct
        /// children named "ball" and "Feverball". Transform.Find returns null when a name is
        /// missing, and the .gameObject access then throws.
        /// </summary>
        public void InstantiatePlayer() {

            // Destroy is deferred, so the old player lingers until the frame ends, but the field
            // is repointed at once below.
            if (createdPlayer != null)
            {
                GameManager._theGamemanagerInstance._debugManager.DebugMe(" Debug: ima playera ");

                Destroy(createdPlayer);

            } else {

                GameManager._theGamemanagerInstance._debugManager.DebugMe(" Debug: nema playera ");

            }

             // PlayerPrefs.GetInt returns 0 when "gameBalls" was never saved, which selects the
             // first prefab.
             playerGameObject = gameBalls[PlayerPrefs.GetInt("gameBalls")];
             createdPlayer = Instantiate(playerGameObject, new Vector3(0f, 1.8f, -1.654f), Quaternion.Euler(0f, 0f, 0f));

            // GetComponent returns the first CinemachineVirtualCamera on each camera's own
            // GameObject, so the fields keep pointing at those cameras.
            virtualCamera = virtualCamera.GetComponent<CinemachineVirtualCamera>();
            fiverModevirtualCamera = fiverModevirtualCamera.GetComponent<CinemachineVirtualCamera>();
            endfocusVirtualCamera = endfocusVirtualCamera.GetComponent<CinemachineVirtualCamera>();
            virtualCamera.Follow = createdPlayer.transform;
            fiverModevirtualCamera.Follow = createdPlayer.transform;
            endfocusVirtualCamera.Follow = createdPlayer.transform;

            // Normal jump strength; the fever build uses 10 instead.
            createdPlayer.GetComponent<Jump>().jumpValue = 8f;

            normalBall = createdPlayer.transform.Find("ball").gameObject;
            feverBall = createdPlayer.transform.Find("Feverball").gameObject;

            normalBall.SetActive(true);
            feverBall.SetActive(false);

            // Mirrors the current level number on a second label alongside currentLevel.
            currentLevelNumber.text = GameManager._theGamemanagerInstance.playerLevel.ToString();

        }

        /// <summary>
        /// Swaps in the currently selected ball at the old player's exact position and rotation, so
        /// the run continues from where the ball was. It reads createdPlayer's transform before the
        /// null check, so a player must already exist when it is called.
        /// </summary>
        public void ReplaceInstantiatePlayer()
        {
            var _oldPosition = createdPlayer.transform.position;
            var _oldRotation = createdPlayer.transform.rotation;

            if (createdPlayer != null)
            {
                Destroy(createdPlayer);

            }

            playerGameObject = gameBalls[PlayerPrefs.GetInt("gameBalls")];
            // Copies position and Euler angles component by component, which reproduces the old
            // pose.
            createdPlayer = Instantiate(playerGameObject, new Vector3(_oldPosition.x, _oldPosition.y, _oldPosition.z), Quaternion.Euler(_oldRotation.eulerAngles.x, _oldRotation.eulerAngles.y, _oldRotation.eulerAngles.z));


            virtualCamera = virtualCamera.GetComponent<CinemachineVirtualCamera>();
            fiverModevirtualCamera = fiverModevirtualCamera.GetComponent<CinemachineVirtualCamera>();
            endfocusVirtualCamera = endfocusVirtualCamera.GetComponent<CinemachineVirtualCamera>();
            virtualCamera.Follow = createdPlayer.transform;
            fiverModevirtualCamera.Follow = createdPlayer.transform;
            endfocusVirtualCamera.Follow = createdPlayer.transform;

            // Restores normal jump strength and the normal ball, whether or not the old player was
            // in its fever form.
            createdPlayer.GetComponent<Jump>().jumpValue = 8f;

            normalBall = createdPlayer.transform.Find("ball").gameObject;
            feverBall = createdPlayer.transform.Find("Feverball").gameObject;

            normalBall.SetActive(true);
            feverBall.SetActive(false);

            currentLevelNumber.text = GameManager._theGamemanagerInstance.playerLevel.ToString();
        }






        #endregion

        #region GenerateFeverMOde
        /// <summary>
        /// Builds the fever run. It switches the skybox and canvas, respawns the player showing its
        /// Feverball child with jump 10, clears every placed piece and lays a spiral of star pieces
        /// from a reset cursor. It overwrites generatedLevel with all-zero codes, so a later
        /// RestartLevel rebuilds from that list, where code 0 maps to level_ground_0_empty.
        /// </summary>
        public void GenerateFireModeLevel()
        {
            GameManager._theGamemanagerInstance.feverModeGameCanvas.SetActive(true);
            _skyboxSetup.SetupFeverSkybox();
            fireMode = true;
            fiverModeCanvasObject.GetComponent<Animator>().SetTrigger("fevermode");
            // Jumping is switched off here and back on synchronously at the end of this method,
            // before the 1.2-second coroutine started next has elapsed.
            GameManager._theGamemanagerInstance.allowJump = false;
            StartCoroutine("WaitCountDown");

            GameAnalytics.NewDesignEvent("game:powerup:firemode");

            if (createdPlayer != null)
            {
                GameManager._theGamemanagerInstance._debugManager.DebugMe(" Debug: ima playera ");

                Destroy(createdPlayer);

            }
            else
            {

                GameManager._theGamemanagerInstance._debugManager.DebugMe(" Debug: nema playera ");

            }

            // Same ball selection and spawn point as InstantiatePlayer.
            playerGameObject = gameBalls[PlayerPrefs.GetInt("gameBalls")];
            createdPlayer = Instantiate(playerGameObject, new Vector3(0f, 1.8f, -1.654f), Quaternion.Euler(0f, 0f, 0f));


            virtualCamera = virtualCamera.GetComponent<CinemachineVirtualCamera>();
            fiverModevirtualCamera = fiverModevirtualCamera.GetComponent<CinemachineVirtualCamera>();
            endfocusVirtualCamera = endfocusVirtualCamera.GetComponent<CinemachineVirtualCamera>();

            virtualCamera.Follow = createdPlayer.transform;
            fiverModevirtualCamera.Follow = createdPlayer.transform;
            endfocusVirtualCamera.Follow = createdPlayer.transform;


            normalBall = createdPlayer.transform.Find("ball").gameObject;
            feverBall = createdPlayer.transform.Find("Feverball").gameObject;

            // Unlike the normal spawn, this shows the fever child and the fever effect and hides
            // the normal ball.
            normalBall.SetActive(false);
            feverBall.SetActive(true);
            fevereffect.SetActive(true);


            // Removes the normal run's pieces before the star spiral is placed.
            foreach (Transform child in parentRotateParentTransform)
            {
                GameObject.Destroy(child.gameObject);
            }

            createdPlayer.GetComponent<Jump>().jumpValue = 10f;

            Handheld.Vibrate();

            // Quaternion.EulerAngles(0, 0, 0) is the identity rotation, so the spiral's parent
            // starts unrotated; ClickerManager's angle is reset to 0 alongside it.
            parentRotateParentTransform.transform.rotation = Quaternion.EulerAngles(0, 0, 0);
            rotateManager.GetComponent<ClickerManager>().ResetAngleTo0();

            // Same cursor reset as SetupStartGameObject: the first star goes at 3.1 + 0.3 = 3.4
            // and faces -10 degrees.
            previousYPosition = 3.1f;

            rotateAngle = -20;
            rotateAngleStart = -10;


            // The fever start platform sits at the origin, turned 10 degrees, like the normal
            // start object.
            GameObject gameObjectMid = Instantiate(feverModeStartObject, new Vector3(0f, 0f, 0), Quaternion.Euler(0f, 10f, 0f));
            gameObjectMid.transform.parent = parentRotate.transform;
            gameObjectMid.SetActive(true);

            generatedLevel.Clear();
            // Star count is playerLevel + 10, capped at 60. For example, level 7 gives 17 pieces
            // and level 55 gives 60.
            int levelToCreate = GameManager._theGamemanagerInstance.playerLevel;
            levelToCreate += 10;
            if (levelToCreate > 60)
            {
                levelToCreate = 60;
            }

            for (int i = 0; i < levelToCreate; i++)
            {
                // Every fever entry is code 0; the random field is only reused to carry that
                // value.
                random = 0;
                generatedLevel.Add(new GeneratedLevel(random));
                
            }

            for (int i = 0; i < generatedLevel.Count; i++)
            {
                // With 17 entries, the heights run 3.4, 3.7 and so on up to 8.2, and the end
                // object lands one step higher at 8.5.
                previousYPosition += yPositionIncrease;
                // Only code 0 is handled here, and it places the star piece; the list holds
                // nothing else.
                switch (generatedLevel[i].obstacle)
                {
                    case 0:
                        {
                            GameObject gameObject = Instantiate(level_feverModeStars, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                            gameObject.transform.parent = parentRotate.transform;
                            gameObject.SetActive(true);
                        }
                        break;


                }

                // The angle moves 20 degrees per star and is reset to 0 only if the sum is exactly
                // -360.
                rotateAngleStart += rotateAngle;
                if (rotateAngleStart == -360)
                {
                    rotateAngleStart = 0;
                }

            }


            previousYPosition += yPositionIncrease;

            GameObject gameObject2 = Instantiate(feverModeEndObject, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
            gameObject2.transform.parent = parentRotate.transform;
            gameObject2.SetActive(true);

            // Jumping is allowed again as soon as the fever spiral is placed.
            GameManager._theGamemanagerInstance.allowJump = true;

        }
        #endregion

        /// <summary>
        /// Resets the placement cursor and the rotating parent, places the start platform at the
        /// origin and spawns a fresh player, then starts both intro timers. Every build method
        /// reads previousYPosition and rotateAngleStart afterward, so this must run before them.
        /// </summary>
        public void SetupStartGameObject()
        {

            // Puts the parent back to the identity rotation and ClickerManager's angle back to 0,
            // so a new build is not placed on a turned spiral.
            parentRotateParentTransform.transform.rotation = Quaternion.EulerAngles(0, 0, 0);
            rotateManager.GetComponent<ClickerManager>().ResetAngleTo0();
            // Input stays off until WaitCountDown, started below, turns it back on.
            GameManager._theGamemanagerInstance.allowJump = false;
            // Cursor reset: the first entry of the next build goes at 3.4 and faces -10 degrees.
            previousYPosition = 3.1f;

            rotateAngle = -20;
            rotateAngleStart = -10;
            GameObject gameObject = Instantiate(gameStartObject, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 10f, 0f));
            gameObject.transform.parent = parentRotate.transform;
            gameObject.SetActive(true);

            InstantiatePlayer();
            // Jumping returns after 1.2 seconds, and the win particles hide after 3 seconds.
            StartCoroutine("WaitCountDown");
            StartCoroutine("WaitCountDownparticles");

           


        }



    
         


        /// <summary>
        /// Replays the current layout. It rolls no new codes and rebuilds the pieces from the
        /// generatedLevel list left by the last build, so the player gets the same run again. It
        /// also sends restart analytics, plays the canvas end trigger and moves the player parent
        /// back near the start.
        /// </summary>
        public void RestartLevel()
        {

            GameManager._theGamemanagerInstance.backgroundAnimations.SetActive(true);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "restart");
            GameAnalytics.NewDesignEvent("game:level:restart" + GameManager._theGamemanagerInstance.playerLevel);



            levelCanvasAnimator.SetTrigger("end");
            GameManager._theGamemanagerInstance.allowJump = false;
            clickButton.SetActive(false);
            // SetupStartGameObject below starts this same timer too, so two copies run; each one
            // only sets allowJump to true after 1.2 seconds.
            StartCoroutine("WaitCountDown");
            timeForlevel = 30;

            // Clears the previous pieces, including the start object; SetupStartGameObject places
            // a new one.
            foreach (Transform child in parentRotateParentTransform)
            {
                GameObject.Destroy(child.gameObject);
            }

            // Resets the cursor and respawns the player. The three assignments after it write the
            // same start values again.
            SetupStartGameObject();
            previousYPosition = 3.1f;

            rotateAngle = -20;
            rotateAngleStart = -10f;
           
            // Moves the player parent to a fixed start point next to the spawn point.
            playerParentGameObject.transform.position = new Vector3(0.4f, 1.8f, -1.653f);


            // Same code-to-prefab mapping and cursor stepping as the placement loop in
            // Generatelevel, applied to the stored list.
            for (int i = 0; i < generatedLevel.Count; i++)
            {

                previousYPosition += yPositionIncrease;



                GameObject gameObject1;

                switch (generatedLevel[i].obstacle)
                {
                    case 0:
                        gameObject1 = Instantiate(level_ground_0_empty, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                    case 1:
                        gameObject1 = Instantiate(level_ground_1, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                    case 2:
                        gameObject1 = Instantiate(level_ground_2_with_1_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 3:
                        gameObject1 = Instantiate(level_ground_2_with_1_star_float, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;
                    case 4:
                        gameObject1 = Instantiate(level_ground_3_with_2_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 5:
                        gameObject1 = Instantiate(level_ground_4_with_3_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 6:
                        gameObject1 = Instantiate(level_ground_5_with_blue_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 7:
                        gameObject1 = Instantiate(level_ground_moving, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 8:
                        for (int x = 0; x < 3; x++)
                        {
                            gameObject1 = Instantiate(level_ground_1, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                            gameObject1.transform.parent = parentRotate.transform;
                            gameObject1.SetActive(true);
                            rotateAngleStart += rotateAngle;
                            if (rotateAngleStart == -360)
                            {
                                rotateAngleStart = 0;
                            }

                        }

                        break;

                    case 9:
                        gameObject1 = Instantiate(level_ground_breakable, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;
                    case 10:
                        gameObject1 = Instantiate(level_ground_jumpad, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        previousYPosition += 5f;
                        break;

                    case 11:
                        gameObject1 = Instantiate(level_enemy_static, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;

                   
                    case 12:
                        gameObject1 = Instantiate(level_enemy_moving_scaling, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;

                    case 13:
                        gameObject1 = Instantiate(level_ground_moving_scaling, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                    default:
                        gameObject1 = Instantiate(level_ground_1, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;


                }

                rotateAngleStart += rotateAngle;
                if (rotateAngleStart == -360)
                {
                    rotateAngleStart = 0;
                }

            }


            // The closing object sits one more step up and round from the last piece.
            previousYPosition += yPositionIncrease;

            GameObject gameObject3 = Instantiate(gameSwoopObject, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
            gameObject3.transform.parent = parentRotate.transform;
            gameObject3.SetActive(true);


        }

        /// <summary>
        /// Rolls a fresh layout and places it. The first loop picks one code per entry from a range
        /// that widens with player level, then passes it through a fixed chain of corrections that
        /// look at the previous final code, the index and the remaining count; each rule sees the
        /// result of the ones before it. The second loop places the prefabs from the current
        /// cursor, which SetupStartGameObject must have reset.
        /// </summary>
        public void Generatelevel()
        {
            GameAnalytics.NewDesignEvent("game:level:start" + GameManager._theGamemanagerInstance.playerLevel);

            // Refreshes tournamentActive before it is read below.
            GameManager._theGamemanagerInstance.CheckTournament();

            // A new roll starts with an empty list and no code 8 recorded yet.
            generatedLevel.Clear();
            spawnedplatform8 = false;

            // Entry count is playerLevel + 10, or 50 during a tournament, capped at 100. For
            // example, level 3 gives 13 entries and level 95 gives 100.
            int levelToCreate = GameManager._theGamemanagerInstance.playerLevel;
            levelToCreate += 10;

            if (GameManager._theGamemanagerInstance.tournamentActive)
            {
                levelToCreate = 50;
                Debug.Log("turnir je aktivan aktiviram  broj obstacles " + levelToCreate);
            }
            else
            {
                Debug.Log("turnir nije aktivan aktiviram normalan broj prepreka " + levelToCreate);
            }
            if (levelToCreate > 100)
            {
                levelToCreate = 100;
            }

            // The first entry is judged as if it followed code 0, so it cannot be 0, 11 or 12
            // unchanged.
            previousRandom = 0;

            for (int i = 0; i < levelToCreate; i++)
            {

                // Later checks override earlier ones, so the widest matching range wins. Range's
                // integer maximum is exclusive: levels up to 5 roll 0 to 6, levels 6 to 10 roll 0
                // to 9, levels 11 to 15 roll 0 to 11, and level 16 and up roll 0 to 13.
                if (GameManager._theGamemanagerInstance.playerLevel < 6)
                {
                    random = UnityEngine.Random.Range(0, 7);
                }

                if (GameManager._theGamemanagerInstance.playerLevel > 5)
                {
                    random = UnityEngine.Random.Range(0, 10);
                }

                if (GameManager._theGamemanagerInstance.playerLevel > 10)
                {
                    random = UnityEngine.Random.Range(0, 12);
                }

                if (GameManager._theGamemanagerInstance.playerLevel > 15)
                {
                    random = UnityEngine.Random.Range(0, 14);
                }

                // No rule after this one produces 0, so two code 0 entries never follow each
                // other; a 0 after a 0 becomes 1.
                if (previousRandom == 0 && random == 0)
                {
                    random = 1;
                }

                // A static enemy (11) right after an empty entry (0) becomes 4.
                if (previousRandom == 0 && random == 11)
                {
                    random = 4;
                }

                // No later rule produces 11 or 12, so the two enemy codes never sit back to back.
                // An 11 after an 11 becomes 6, a 12 after a 12 becomes 6, a 12 after an 11 becomes
                // 3, and an 11 after a 12 becomes 2.
                if (previousRandom == 11 && random == 11)
                {
                    random = 6;
                }

                // An empty entry after a static enemy becomes 1.
                if (previousRandom == 11 && random == 0)
                {
                    random = 1;
                }

                if (previousRandom == 12 && random == 12)
                {
                    random = 6;
                }

                if (previousRandom == 11 && random == 12)
                {
                    random = 3;
                }

                if (previousRandom == 12 && random == 11)
                {
                    random = 2;
                }

                // Code 12 never directly follows an empty entry, and an empty entry never directly
                // follows code 12; in both cases the new code becomes 6.
                if (previousRandom == 0 && random == 12)
                {
                    random = 6;
                }

                if (previousRandom == 12 && random == 0)
                {
                    random = 6;
                }

                // After code 12, a breakable piece (9) becomes 6.
                if (previousRandom == 12 && random == 9)
                {
                    random = 6;
                }

                // No rule produces 8, so code 8 never repeats directly; the second one becomes 2.
                if (previousRandom == 8 && random == 8)
                {
                    random = 2;
                }

                // After a jump pad (10), an enemy or an empty entry is replaced: 11 becomes 2, 12
                // becomes 3, and 0 becomes 4 at the check below.
                if (previousRandom == 10 && random == 11)
                {
                    random = 2;
                }

                if (previousRandom == 10 && random == 12)
                {
                    random = 3;
                }

                // No jump pad in the first ten entries; any rolled there becomes 3.
                if (i < 10 && random == 10)
                {
                    random = 3;
                }

                if (previousRandom == 10 && random == 0)
                {
                    random = 4;
                }

                // Code 8 is kept only if none was kept yet, or if more than 36 entries have passed
                // since the last one, which resets the mark. For example, with an 8 kept at i = 4,
                // an 8 rolled at i = 30 is 26 entries later and becomes 1, while one rolled at i =
                // 41 is 37 later, is kept, and moves the mark to 41.
                if (random == 8)
                {
                    if (spawnedplatform8)
                    {
                        if (i - platform8 > 36)
                        {
                            spawnedplatform8 = false;
                        }
                        else
                        {
                            random = 1;
                        }
                    }
                    if (!spawnedplatform8)
                    {
                        spawnedplatform8 = true;
                        platform8 = i;
                    }
                }

                // No static enemy in the first five entries and no moving enemy in the first ten.
                // These checks come after the adjacency rules, so their replacements are not
                // compared against the previous code.
                if (i < 5 && random == 11)
                {
                    random = 1;
                }

                if (i < 10 && random == 12)
                {
                    random = 2;
                }

                // In the last nine entries, code 6 becomes 3; with 20 entries that covers i = 11
                // to 19.
                if (levelToCreate - i < 10 && random == 6)
                {
                    random = 3;
                }

                // At level 5, codes 2 to 5 all become 6. This runs after the rule above, so at
                // level 5 a 6 that was turned into 3 there becomes 6 again.
                if (GameManager._theGamemanagerInstance.playerLevel == 5)
                {
                    if (random == 3 || random == 4 || random == 5 || random == 2)
                    {
                        random = 6;
                    }
                }

                // The final, corrected code is what the next entry's checks compare against.
                previousRandom = random;
                generatedLevel.Add(new GeneratedLevel(random));
            }

            for (int i = 0; i < generatedLevel.Count; i++)
            {
                // Each entry climbs 0.3. After a reset, the first piece sits at 3.4 and the tenth
                // at 6.1, unless a jump pad came between them.
                previousYPosition += yPositionIncrease;

                GameObject gameObject1;

                // Codes 0 to 13 each map to one prefab; any other value falls to the default
                // branch and places level_ground_1.
                switch (generatedLevel[i].obstacle)
                {
                    case 0:
                        gameObject1 = Instantiate(level_ground_0_empty, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                    case 1:
                        gameObject1 = Instantiate(level_ground_1, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                    case 2:
                        gameObject1 = Instantiate(level_ground_2_with_1_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 3:
                        gameObject1 = Instantiate(level_ground_2_with_1_star_float, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;
                    case 4:
                        gameObject1 = Instantiate(level_ground_3_with_2_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 5:
                        gameObject1 = Instantiate(level_ground_4_with_3_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 6:
                        gameObject1 = Instantiate(level_ground_5_with_blue_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 7:
                        gameObject1 = Instantiate(level_ground_moving, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 8:
                        // Code 8 places three level_ground_1 pieces at one height and steps the
                        // angle after each, so with the step after the switch it uses four angle
                        // steps. From -50, the pieces face -50, -70 and -90, and the next entry
                        // faces -130.
                        for (int x = 0; x < 3; x++)
                        {
                            gameObject1 = Instantiate(level_ground_1, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                            gameObject1.transform.parent = parentRotate.transform;
                            gameObject1.SetActive(true);
                            rotateAngleStart += rotateAngle;
                            if (rotateAngleStart == -360)
                            {
                                rotateAngleStart = 0;
                            }

                        }

                        break;

                    case 9:
                        gameObject1 = Instantiate(level_ground_breakable, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;
                    case 10:
                        gameObject1 = Instantiate(level_ground_jumpad, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        // A jump pad adds 5 on top of the usual 0.3, so the next piece sits 5.3
                        // higher and leaves a tall vertical gap above the pad.
                        previousYPosition += 5f;
                        break;

                    case 11:
                        gameObject1 = Instantiate(level_enemy_static, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;


                
                    case 12:
                        gameObject1 = Instantiate(level_enemy_moving_scaling, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;

                    case 13:
                        gameObject1 = Instantiate(level_ground_moving_scaling, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                    default:
                        gameObject1 = Instantiate(level_ground_1, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                }

                // The reset to 0 happens only when the sum is exactly -360. From the -10 start,
                // the angle moves through -30, -50 and onward in 20-degree steps.
                rotateAngleStart += rotateAngle;
                if (rotateAngleStart == -360)
                {
                    rotateAngleStart = 0;
                }

            }


            // The closing object sits one more step up and round from the last piece.
            previousYPosition += yPositionIncrease;

            GameObject gameObject = Instantiate(gameSwoopObject, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
            gameObject.transform.parent = parentRotate.transform;
            gameObject.SetActive(true);

        }


        /// <summary>
        /// Builds a fixed layout that runs codes 1 to 11 and 13 in a set order followed by plain
        /// platforms, and primes the fever meter at 8 of 10 so that two pickups trigger fever, the
        /// first of them reaching 9 and running the preparation. It ends with RestartLevel, which
        /// clears the placed pieces and rebuilds them from the same list from a reset cursor.
        /// </summary>
        public void GenerateTestlevel()
        {


            // The second write replaces the first, so the saved cap is 8 while the in-memory cap
            // is 10; the next Start would read 8 and lift it to 10.
            PlayerPrefs.SetFloat("sliderFeverPowerMax", 10);
            PlayerPrefs.SetFloat("sliderFeverPowerMax", 8);

            sliderFeverPowerMax = (10);
            currentFeverPower = 8;
            feeverPowerSlider.value = (currentFeverPower / sliderFeverPowerMax);


            generatedLevel.Clear();
            spawnedplatform8 = false;

            int levelToCreate = 30;

            // 28 entries in all. Unlike Generatelevel, no correction rules are applied, so code 8
            // and the jump pad appear right at the start.
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(2));
            generatedLevel.Add(new GeneratedLevel(3));
            generatedLevel.Add(new GeneratedLevel(4));
            generatedLevel.Add(new GeneratedLevel(5));
            generatedLevel.Add(new GeneratedLevel(6));
            generatedLevel.Add(new GeneratedLevel(7));
            generatedLevel.Add(new GeneratedLevel(8));
            generatedLevel.Add(new GeneratedLevel(9));
            generatedLevel.Add(new GeneratedLevel(10));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(11));
            generatedLevel.Add(new GeneratedLevel(13));
            generatedLevel.Add(new GeneratedLevel(6));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));
            generatedLevel.Add(new GeneratedLevel(1));

            for (int i = 0; i < generatedLevel.Count; i++)
            {
                // Placement starts wherever the cursor was left, because nothing in this method
                // resets it; RestartLevel then resets it and rebuilds.
                previousYPosition += yPositionIncrease;

                GameObject gameObject1;

                switch (generatedLevel[i].obstacle)
                {
                    case 0:
                        gameObject1 = Instantiate(level_ground_0_empty, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                    case 1:
                        gameObject1 = Instantiate(level_ground_1, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                    case 2:
                        gameObject1 = Instantiate(level_ground_2_with_1_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 3:
                        gameObject1 = Instantiate(level_ground_2_with_1_star_float, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;
                    case 4:
                        gameObject1 = Instantiate(level_ground_3_with_2_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 5:
                        gameObject1 = Instantiate(level_ground_4_with_3_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 6:
                        gameObject1 = Instantiate(level_ground_5_with_blue_star, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 7:
                        gameObject1 = Instantiate(level_ground_moving, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;

                    case 8:
                        for (int x = 0; x < 3; x++)
                        {
                            gameObject1 = Instantiate(level_ground_1, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                            gameObject1.transform.parent = parentRotate.transform;
                            gameObject1.SetActive(true);
                            rotateAngleStart += rotateAngle;
                            if (rotateAngleStart == -360)
                            {
                                rotateAngleStart = 0;
                            }

                        }

                        break;

                    case 9:
                        gameObject1 = Instantiate(level_ground_breakable, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);

                        break;
                    case 10:
                        gameObject1 = Instantiate(level_ground_jumpad, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        previousYPosition += 5f;
                        break;

                    case 11:
                        gameObject1 = Instantiate(level_enemy_static, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;

            

                    case 12:
                        gameObject1 = Instantiate(level_enemy_moving_scaling, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;

                    case 13:
                        gameObject1 = Instantiate(level_ground_moving_scaling, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                    default:
                        gameObject1 = Instantiate(level_ground_1, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
                        gameObject1.transform.parent = parentRotate.transform;
                        gameObject1.SetActive(true);
                        break;
                }

                rotateAngleStart += rotateAngle;
                if (rotateAngleStart == -360)
                {
                    rotateAngleStart = 0;
                }

            }


            previousYPosition += yPositionIncrease;

            GameObject gameObject = Instantiate(gameSwoopObject, new Vector3(xPositionElement, previousYPosition, 0), Quaternion.Euler(0f, rotateAngleStart, 0f));
            gameObject.transform.parent = parentRotate.transform;
            gameObject.SetActive(true);


            // Rebuilds the same list from a fresh start object, cursor and player.
            RestartLevel();
        }
    }

      
}
