/*
 * Shows a short skill message when the player triggers certain actions often enough within a timed
 * window. IncreaseSkill1 to IncreaseSkill3 count the events. Each frame, Update runs three timers
 * down by frame time; while a timer is positive and its counter reaches its threshold (3 within 1
 * s, 12 within 2 s, 5 within 1 s), it shows the matching message and clears that counter. When a
 * timer runs out, both the timer and its counter reset. ShowSkillMessage drops requests while the
 * message canvas is visible, and CloseAnimation hides the canvas 2.7 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.adjust.sdk;
using GameAnalyticsSDK;
using UnityEngine.SceneManagement;

namespace SelroZa
{
public class GamePlayScoringSystem : MonoBehaviour
{

    public Text scoreMessagetext;
    public Animator scoringAnimator;
    public GameObject scoringCanvasObject;

    public int skill_1 = 0;
    public int skill_2 = 0;
    public int skill_3 = 0;
    public int skill_4 = 0;
    public int skill_5 = 0;
    public int skill_6 = 0;
    public int skill_7 = 0;
    public int skill_8 = 0;

    public string skill_text_1 = "Pointer!";
    public string skill_text_2 = "speedy";
    public string skill_text_3 = "jumpyyy";
    public string skill_text_4 = "obstacle power";
    public string skill_text_5 = "enemy evasion";
    public string skill_text_6 = "awesome";
    public string skill_text_7 = "Amazing";
    public string skill_text_8 = "clif hanger";

    #region Timers

    public float skill_1_timer = 1f;
    public float skill_2_timer = 2f;
    public float skill_3_timer = 1f;
    // Start is called before the first frame update
    #endregion
    void Start()
    {
        // The canvas starts hidden, so the check in ShowSkillMessage lets the first message
        // through.
        scoringCanvasObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        #region skyll 1 points
        // Each window is fixed and restarts when its timer reaches zero, so two hits at the end of
        // one window and one at the start of the next do not add up to 3.
        skill_1_timer = skill_1_timer - Time.deltaTime;
        if (skill_1_timer > 0f)
        {
            if(skill_1 >= 3)
            {
                ShowSkillMessage(1);
                skill_1 = 0;

            }


        } else
        {
            skill_1_timer = 1f;
            skill_1 = 0;
        }
        #endregion


        #region skyll 2 points
        skill_2_timer = skill_2_timer - Time.deltaTime;
        if (skill_2_timer > 0f)
        {
            // The second window lasts 2 seconds and needs 12 hits.
            if (skill_2 >= 12)
            {
                ShowSkillMessage(2);
                skill_2 = 0;
            }


        }
        else
        {
            skill_2_timer = 2f;
            skill_2 = 0;
        }
        #endregion

        #region skyll 3 points
        skill_3_timer = skill_3_timer - Time.deltaTime;
        if (skill_3_timer > 0f)
        {
            if (skill_3 >= 5)
            {
                ShowSkillMessage(3);
                skill_3 = 0;

            }


        }
        else
        {
            skill_3_timer = 1f;
            skill_3 = 0;
        }
        #endregion
    }

    #region ip points
    public void IncreaseSkill1()
    {
        skill_1++;
    }

    public void IncreaseSkill2()
    {
        skill_2++;

    }

    public void IncreaseSkill3()
    {
        skill_3++;
    }
    public void ShowSkillMessage(int skillnumber)
    {
        // A request made while a message is showing is dropped, and Update still clears the
        // counter, so that achievement is not shown later.
        if(scoringCanvasObject.active)
        {
            return;
        }
        switch (skillnumber)
        {
          
            case 8:
                scoreMessagetext.text = skill_text_8;
                print("Why hello there good sir! Let me teach you about Trigonometry!");

                break;

            case 7:
                scoreMessagetext.text = skill_text_7;
                print("Why hello there good sir! Let me teach you about Trigonometry!");

                break;
            case 6:
                scoreMessagetext.text = skill_text_6;
                print("Why hello there good sir! Let me teach you about Trigonometry!");

                break;

            case 5:
                //enemy evasion
                scoreMessagetext.text = skill_text_5;
                print("Why hello there good sir! Let me teach you about Trigonometry!");

                break;
            case 4:
                //obstacle power
                scoreMessagetext.text = skill_text_4;
                print("Hello and good day!");

                break;
            case 3:
                scoreMessagetext.text = skill_text_3;
                print("Whadya want?");

                break;

            case 2:
                scoreMessagetext.text = skill_text_2;
                print("Grog SMASH!");

                break;


            case 1:
                scoreMessagetext.text = skill_text_1;
                break;





            // Any number outside 1 to 8 only logs; the canvas is still shown with the previous
            // text.
            default:
                print("Incorrect intelligence level.");
                break;
        }
        scoringCanvasObject.SetActive(true);
        // The coroutine is started by name, so renaming CloseAnimation breaks this call silently.
        StartCoroutine("CloseAnimation");
    }

    IEnumerator CloseAnimation()
    {
        // Uses scaled time, so the message stays visible while the game is paused.
        yield return new WaitForSeconds(2.7f);
        scoringCanvasObject.SetActive(false);

    }
    #endregion



}
}
