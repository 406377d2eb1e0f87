/*
 * Plays random idle animations on a dog in the choosing screen, cycling every two to four seconds.
 * Entries written as "a:b" play a once and then loop b, and a coroutine holds off further picks
 * until b starts. Only the dog marked current has its audio source routed to SoundManager and
 * plays bark sounds, timed to fractions of the clip length.
 */
using UnityEngine;
using System.Collections;

public class ChooseAI : MonoBehaviour {
	/// <summary>
	/// Seconds to wait between picks, drawn again after each pick from 2 to 4.
	/// </summary>
	private float rdmStdTime = 3.0f;
	private float preTime;
	private int preIdx;
	
	private bool canNext;
	private string nextAI;
	
	private string[] chooseAI;
	
	private AudioSource audioSrc;
	private bool isCurrent;
	
	/// <summary>
	/// Only the current dog's AudioSource is handed to SoundManager, so sounds from PlayPreAnim
	/// come from that dog.
	/// </summary>
	public bool IsCurrent{
		set{
			isCurrent = value;
			if(value){
				// 停止之前狗可能在播放的声音
				SoundManager.Instance.StopChooseAiSound();
				// 切换当前的狗的声音来播放
				SoundManager.Instance.IAudioSource = audioSrc;
				RandomAnim();
			}
		}
	}
	
	public void Awake(){
		audioSrc = transform.Find("AudioObject").GetComponent<AudioSource>();
	}
	
	// Use this for initialization
	void Start () {
		canNext = true;
		// A plain name loops on its own. A pair "start:loop" plays start once and then loops the
		// second part.
		chooseAI = "stand,sitStart:sitLoop,shakehead:stand,backBD:stand,fgt:stand,bark:stand,walk,getdownStart:getdownLoop".Split(',');
	}
	
	private void RandomAnim(){
		// Only a dog that is not current has its pick, timer and canNext reset here.
		if(isCurrent){
			return;
		}
		preIdx = CommonUtils.GetRandomInt( chooseAI.Length);
		preTime = 0;
		canNext = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Idle animation is paused in the Prep locale unless the local player's game data type is
		// 0.
		if(DataFactory.MyGameData.type != 0 
			&& Global.i.loc == Locale.Prep){
			return;
		}
		
		// canNext is false while a "start:loop" pair is playing, so a new pick cannot cut off its
		// once-only part.
		if(Time.time - preTime > rdmStdTime && canNext){
			string anim = chooseAI[preIdx];
			string[] names = anim.Split(':');
			if(names.Length > 1){
				nextAI = names[1];
				StartCoroutine( PlayPreAnim(names[0]));
				canNext = false;
			}else{
				PlayAnim(anim,WrapMode.Loop);
				canNext = true;
			}
			
			preTime = Time.time;
			// The next entry is picked now but played only after the new random delay has passed.
			rdmStdTime = Tool.Rdm(2.0f,4.0f);
			preIdx = CommonUtils.GetRandomInt( chooseAI.Length);
		}
	}
	
	private void PlayAnim(string animName, WrapMode wrapMode){
		animation [animName].wrapMode = wrapMode;
		animation.CrossFade(animName, 0.3f);
	}
	
	private System.Collections.IEnumerator PlayPreAnim (string animName) {
		
		PlayAnim(animName,WrapMode.Once);
		
		float len = animation.GetClip(animName).length;
		// Ends the once-only clip at 98% of its length and crosses into the loop, to avoid a gap
		// at the end of the clip.
		float waitTime = len * 0.98f;
		float wait = 0;
		
		// The sound waits are taken out of waitTime, so the loop still starts at 0.98 of the clip.
		// For a 2-second bark, the waits add up to 2×38/73, about 1.04 s, leaving about 0.92 s of
		// the 1.96 s.
		if(isCurrent){
			if(animName.Equals("bark") ){
				SoundManager.Instance.StopChooseAiSound();
				wait = len * 10.0f/73.0f;
				yield return new WaitForSeconds (wait);
				SoundManager.Instance.PlaySound("bark", false);
				
				wait = len * 19.0f/73.0f;
				yield return new WaitForSeconds (wait);
				SoundManager.Instance.PlaySound("bark", false);
				
				wait = len * 9.0f/73.0f;
				yield return new WaitForSeconds (wait);
				SoundManager.Instance.PlaySound("bark2", false);
				
				waitTime -= len * 38.0f/73.0f;
				
			}else if(animName.Equals("backBD")){
				SoundManager.Instance.StopChooseAiSound();
				wait = len * 49.0f/90.0f;
				yield return new WaitForSeconds (wait);
				SoundManager.Instance.PlaySound("bark2", false);
				
				waitTime -= len * 49.0f/90.0f;
			}
		}
		
		// Once this wait ends, the stored loop animation starts and picks are allowed again, with
		// the timer reset.
		yield return new WaitForSeconds (waitTime);
		
		PlayAnim(nextAI,WrapMode.Loop);
		canNext = true;
		preTime = Time.time;
	}
}
