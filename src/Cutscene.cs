/*
 * Advances an Animator through states named by slide number on click or Submit, jumping to an
 * overridable finish on Escape; a per-slide sound stops at each advance while a persisting track
 * restarts only when its clip changes.
 */
using UnityEngine;

public class Cutscene : MonoBehaviour {
	Animator anim;
	public AudioSource slideSound;
	public AudioSource persistSound;
	int currentSlide;
	public int totalSlides;

	void Awake () {
		anim = GetComponent<Animator>();
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) { //the Escape hatch
			FinishCutscene();
		}

		if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("Submit")) {
			NextSlide();
		}
	}

	void Start () {
		// Moves from 0 to slide 1; with totalSlides 3, the fourth advance finishes the cutscene.
		NextSlide();
	}

	void NextSlide () {
		slideSound.clip = null;
		slideSound.Stop();

		AudioManager.PlayButtonPressSound();
		currentSlide++;                  

		if (currentSlide > totalSlides) {
			FinishCutscene();
		} else {
			// Animator state names must be the slide numbers as text.
			anim.Play(currentSlide.ToString());
		}
	}

	protected virtual void FinishCutscene () {}

	public void _PlayLoopingAudioClip (AudioClip clip) {
		if (slideSound.isPlaying) {
			return;
		}

		slideSound.clip = clip;
		slideSound.Play();
	}

	public void _PlaySingleAudioClip (AudioClip clip) {
		if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) { //don't play old sounds
			return;
		}

		slideSound.PlayOneShot(clip);
	}

	public void _SetPersistingAudioClip (AudioClip clip) {
		if (persistSound.clip == clip) {
			return;
		}

		persistSound.clip = clip;
		persistSound.Play();
	}
}
