/*
 * Handles an enemy reaching the escape door. If a reward video has loaded, the game pauses behind
 * a dialog and EscapeTimer counts down; if not, the game is lost at once. The dialog button shows
 * the video. The reward callback then restores time, resumes every Enemy-tagged object, resets the
 * countdown and rearms the door.
 */
using UnityEngine;

public class EscapingDoor : MonoBehaviour 
{
	
	public GameObject resumeVideoDailog;
    public GameObject resumeVideoButton;
	public TextMesh videoTimeOutText;

    public GameObject[] otherEnemies;

	/// <summary>
	/// Set only by the loaded callback and cleared both on showing and after the reward. Each
	/// escape therefore needs a fresh load to avoid an instant game over.
	/// </summary>
	bool isVideoLoaded = false;
	
	private int delayTime = 5;
	
	
    void Awake()
    {
		MoPubAds.requestRewardVideo(MoPubAds._HeyZappVideoRewardId);
    }


	// Use this for initialization
	void Start () 
	{
		resumeVideoDailog.SetActive(false);
		resumeVideoButton.transform.GetComponent<DialogButton> ().TouchDown_Click_Event += resumeVideoButton_OnClick;
	}

	void Update()
	{
		// Forced kinematic every frame so physics never moves the door.
		transform.GetComponent<Rigidbody>().isKinematic = true;
	}

	public void OnTriggerEnter(Collider other) 
	{
		// The entering collider must have a parent, and only a parent tagged Enemy counts as an
		// escape.
		if(other.gameObject.transform.parent.tag == "Enemy")
		{
            if (isVideoLoaded)
            {
                // With the collider disabled, no further escape can trigger while the dialog is
                // open.
                transform.GetComponent<BoxCollider>().enabled = false;
                transform.GetComponent<BoxCollider>().isTrigger = false;
                Debug.Log("Enemy Has Escaped");
                // Pausing here relies on the countdown timer still ticking while timeScale is 0.
                Time.timeScale = 0;
                GameConstants.isGamePaused = true;
                resumeVideoDailog.SetActive(true);
                transform.GetComponent<EscapeTimer>().ResumeTimeStarted.StartTimer();
            }
			else
			{
				
				Debug.Log("game is going to failed if video are not loaded");
				
				GameConstants.isWrongKilled = true;
                GameConstants.isTimeUp = false;
                GameConstants.isMissionCompleted = false;
				GameConstants.currentObjectivePrice = 0;
				GameConstants.isGameOver = true;
				Application.LoadLevel("Game Over");
			}
		}
		
	}

	void resumeVideoButton_OnClick(GameObject sender)
    {
		print("rewarded videooooooooooooooooooooooooooooooooooo");
        MoPubAds.showRewardVideo(MoPubAds._HeyZappVideoRewardId);
        isVideoLoaded = false;
	}

    public void onRewardedVideoLoadedEvent(string adUnitId)
    {
        Debug.Log("onRewardedVideoLoadedEvent: " + adUnitId);

        isVideoLoaded = true;

    }

    public void onRewardedVideoReceivedRewardEvent()
    {
        Debug.Log("onRewardedVideoReceivedRewardEvent: ");
        Time.timeScale = 1;
        
        // Every object tagged Enemy must carry an Enemy component, because AfterResume is called
        // on each one.
        otherEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < otherEnemies.Length; i++)
        {
            if (otherEnemies[i] != null)
            {
                otherEnemies[i].transform.GetComponent<Enemy>().AfterResume();
            }
        }

		videoTimeOutText.text = "5";
        resumeVideoDailog.SetActive(false);
        GameConstants.isGamePaused = false;
		transform.GetComponent <EscapeTimer>().ResumeTimeStarted.Stop();
        transform.GetComponent<EscapeTimer>().timeValue = 5;
        isVideoLoaded = false;

        // Re-enabling the trigger lets the next escaping enemy be caught again.
        transform.GetComponent<BoxCollider>().enabled = true;
        transform.GetComponent<BoxCollider>().isTrigger = true;

    }

    public void onfailurevideo()
    {
        Debug.Log("onfailurevideo: ");
    }

    public void onvideofaoltoshow()
    {
        Debug.Log("onvideofaoltoshow: ");
    }


}
