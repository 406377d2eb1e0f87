/*
 * Camera base component that passes its two audio sources to SoundManager and picks the day or
 * night clip from Global.i.isDay. Init registers the audio before InitPosi, and subclasses
 * override the empty movement hooks.
 */
using UnityEngine;

public class BaseCam:MonoBehaviour {
	public AudioSource loopSrc;
	public AudioSource onceSrc;
	public AudioClip dayAudio;
	public AudioClip nightAudio;

	public bool srcAct {
		set {
			// Setting srcAct enables or disables both audio sources together; there is no getter.
			Tool.ActComp( value, loopSrc, onceSrc );
		}
	}
	public void Init() {
		InitAudio();
		InitPosi();
	}
	#region audio
	void InitAudio() {
		SoundManager.Instance.SetCamSrc( loopSrc, onceSrc );
		_SwitchMusic( false );
	}
	public void SwitchMusic() {
		// With identical day and night clips, a day/night switch would not change the music, so
		// nothing is restarted.
		if( dayAudio == nightAudio )
			return;
		
		_SwitchMusic( true );
	}
	void _SwitchMusic(bool isPlay) {
		AudioClip tmpClip = Global.i.isDay ? dayAudio : nightAudio;
		SoundManager.Instance.ChgMusic( tmpClip, isPlay );
	}
	#endregion

	#region move
	public virtual void InitPosi() {}
	public virtual void MoveX(float delta) {}
	public virtual void MoveX2(float tar) {}
	public virtual void MoveY(float delta) {}
	public virtual void MoveY2(float tar) {}
	public virtual void RevertX() {}
	public virtual void RevertY() {}
	#endregion
}
