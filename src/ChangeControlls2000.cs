/*
 * Runs the control-changing item. A successful send shows a text animation, and two seconds later
 * sets BallController's changeControlls2000Used flag and starts an on-screen countdown. Update
 * shows the remaining whole seconds, and a coroutine clears the flag after the same five seconds.
 * DisableChangeControls2000 ends all of it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeControlls2000 : MonoBehaviour
{
    public static ChangeControlls2000 instance;
    public Animator textChangeControlls2000Anim;
    public GameObject countDownChangeControlls2000Text;
    Text changeControlls2000Text;
    bool countingDown;
    public float countDownChangeControlls2000 = 5;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    public void Start()
    {
        changeControlls2000Text = countDownChangeControlls2000Text.GetComponent<Text>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (countingDown)
        {
            countDownChangeControlls2000 -= Time.deltaTime;
            // The cast truncates, so 4.7 s left shows 4 and the last value shown is 0. The modulo
            // has no effect on values below 60.
            int minutesChangeControlls2000 = (int)countDownChangeControlls2000 % 60;
            changeControlls2000Text.text = minutesChangeControlls2000.ToString();
            if (countDownChangeControlls2000 < 0)
            {
                countDownChangeControlls2000Text.SetActive(false);
                countingDown = false;
            }
        }
    }

    public void ChangeControlls2000Button()
    {
        // Only continues when BallController reports that the item was sent.
        if (BallController.instance.SendObjectUsed(BallController.CHANGERCONTROLLS2000))
        {
            textChangeControlls2000Anim.SetBool("Animando", true);
            StartCoroutine(UsingChangeControlls2000());
        }
    }

    private IEnumerator UsingChangeControlls2000()
    {
        yield return new WaitForSeconds(2f);
        BallController.instance.changeControlls2000Used = true;
        textChangeControlls2000Anim.SetBool("Animando", false);
        countDownChangeControlls2000 = 5;
        StartCoroutine("ChangeControlls2000Desactive");
        countingDown = true;
        countDownChangeControlls2000Text.SetActive(true);
    }

    private IEnumerator ChangeControlls2000Desactive()
    {
        // The wait length is read when the coroutine starts, right after the reset to 5. So the
        // flag clears 5 s later, close to when Update hides the text.
        yield return new WaitForSeconds(countDownChangeControlls2000);
        BallController.instance.changeControlls2000Used = false;
    }

    public void DisableChangeControls2000()
    {
        // Stops both coroutines, so a pending flag set or clear cannot fire after this call.
        this.StopAllCoroutines();
        countingDown = false;
        countDownChangeControlls2000Text.SetActive(false);
        BallController.instance.changeControlls2000Used = false;
    }
}
