using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDownTimer : MonoBehaviour
{
    public bool counter;
    public int seconds;
    public Text countDownText;
    private double secondsLeft;

    public void RestartTimer()
    {
        secondsLeft = seconds;
    }

    // While counter is on, counts down and shows what is left; it stops at 0.
    void Update()
    {
        if (!counter)
        {
            return;
        }
        secondsLeft -= Time.deltaTime;
        if (secondsLeft <= 0)
        {
            secondsLeft = 0;
            counter = false;
        }
        countDownText.text = TimeSpan.FromSeconds(Math.Ceiling(secondsLeft)).ToString();
    }
}
