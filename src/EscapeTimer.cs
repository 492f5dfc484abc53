/*
 * Counts down timeValue on the door's text, one step per tick of an UnscaleTimer with a one second
 * duration, and ends the game after the count shows 0. EscapingDoor starts the timer when an enemy
 * escapes. When the reward is granted it stops the timer and sets timeValue back to 5.
 */
using UnityEngine;

public class EscapeTimer : MonoBehaviour 
{
    public UnscaleTimer ResumeTimeStarted;
    public GameObject ResumeTimer_Pref;

	private int startTimeDelay = 1;
	
	
	public int timeValue=5;
	// Use this for initialization
	void Start () 
	{
		ResumeTimer_Pref = GameObject.FindGameObjectWithTag("unscaletimer");
        ResumeTimeStarted = CreateTimer(startTimeDelay);

	}
	
	// Update is called once per frame
	void Update () {
        if (ResumeTimeStarted.Toggle())
        {
			
			transform.GetComponent<EscapingDoor>().videoTimeOutText.text = timeValue.ToString();
			
			// Starting from 5, the ticks show 5, 4, 3, 2, 1, 0, and Game Over loads on the tick
			// that shows 0.
			if(timeValue == 0)
			{
				Debug.Log("resume time up count is complete");
				GameConstants.isWrongKilled = true;
                GameConstants.isTimeUp = false;
                GameConstants.isMissionCompleted = false;
				GameConstants.currentObjectivePrice = 0;
				GameConstants.isGameOver = true;
				Application.LoadLevel("Game Over");
			}
			else
			{
				timeValue --;
			}
        }
	}
	
    private UnscaleTimer CreateTimer(float delay_)
    {
        GameObject go = (GameObject)Instantiate(ResumeTimer_Pref, Vector3.zero, Quaternion.identity);
        UnscaleTimer obj = (UnscaleTimer)go.GetComponent("UnscaleTimer");
        obj.SetTimeDuration(delay_);
        return obj;
    }
}
