/*
 * Plays a game-over sequence each time the object is enabled: the death sound first, then after a
 * 1.5 s delay the image and title fade in over 2 s. After a further 0.5 s the lost-experience text
 * fades in and the restart text appears. A key press from then on reloads the currently loaded
 * save through SaveGameManager. OnEnable resets the three timers, and Update runs them as phases
 * in that order.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameOverScreen : MonoBehaviour 
{
	private void OnEnable()
	{
		fadeInTime = FADE_IN_TIME;
		timeToRestart = TIME_TO_RESTART;

		ApplyFade();

		if (restartText.gameObject.activeSelf)
			restartText.gameObject.SetActive(false);

		Color c = lostExpText.color;
		c.a = MIN_TEXT_ALPHA;
		lostExpText.color = c;

		showDelay = SHOW_DELAY;

		diedSound.Play();
	}

	private void Update()
	{
		if (showDelay >= 0.0f)
		{
			showDelay -= Time.deltaTime;
		}
		else if (fadeInTime >= 0.0f)
		{
			fadeInTime -= Time.deltaTime;
			ApplyFade();
		}
		else
		{
			timeToRestart -= Time.deltaTime;

			if (timeToRestart <= 0.0f)
			{
				// The restart text being active marks that this has already run, so the fade
				// coroutine starts once per showing.
				if (!restartText.gameObject.activeSelf)
				{
					StartCoroutine(HelpUtil.FadeAlphaIn(lostExpText, MIN_TEXT_ALPHA, 1.0f, 1.0f));
					restartText.gameObject.SetActive(true);
				}


				if (Input.anyKeyDown)
					SaveGameManager.Instance.SetSlotAndScene(SaveGameManager.Instance.GetCurrentLoadedSaveGame());

			}
		}
	}

	private void ApplyFade()
	{
		Color imgCol = gameOverImage.color;
		Color txtCol = gameOverText.color;
		// t rises from 0 to 1 as fadeInTime counts down: with 0.5 s left, t = 1 - 0.25 = 0.75 and
		// text alpha = 0.75 * 0.75 = 0.5625. The clamp holds t at 1 once fadeInTime goes negative.
		float t = 1 - Mathf.Clamp(fadeInTime / FADE_IN_TIME, 0.0f, 1.0f);
		txtCol.a = (1 - t) * MIN_TEXT_ALPHA + t * MAX_TEXT_ALPHA;
		imgCol.a = (1 - t) * MIN_IMAGE_ALPHA + t * MAX_IMAGE_ALPHA;

		gameOverImage.color = imgCol;
		gameOverText.color = txtCol;
	}
	
	[SerializeField] private Image gameOverImage;
	[SerializeField] private Text gameOverText;
	[SerializeField] private Text lostExpText;
	[SerializeField] private Text restartText;
	[SerializeField] private MySound diedSound;

	private const float FADE_IN_TIME = 2.0f;
	private const float TIME_TO_RESTART = 0.5f;

	private const float MIN_IMAGE_ALPHA = 0.0f;
	private const float MAX_IMAGE_ALPHA = 0.75f;
	
	private const float MIN_TEXT_ALPHA = 0.0f;
	private const float MAX_TEXT_ALPHA = 0.75f;

	private const float SHOW_DELAY = 1.5f;

	private float fadeInTime;
	private float timeToRestart;
	private float showDelay;
}
