using UnityEngine;

/// <summary>
/// One racer of the sport outing. It runs at a speed set by its owner's level with some luck, and
/// meets the track props in order: a hurdle (PropType.isFit) is jumped with chance fit, otherwise
/// the dog falls; another prop acts with chance speedP: it changes the speed by speedD for speedV
/// seconds, or with no speedD (a peel) the dog falls.
/// </summary>
public class SportDog
{
	public User u;
	public SportState state = SportState.Prep;
	/// <summary> Current speed. </summary>
	public float currS;
	/// <summary> Seconds taken to finish. </summary>
	public float time;
	public float dist;

	BaseDogScript model;
	float baseS;
	float effEnd;
	int propIdx;

	public SportDog(User u, BaseDogScript model)
	{
		this.u = u;
		this.model = model;
		model.sDog = this;
		baseS = SportMgr.i.speed * (1 + 0.01f * Mathf.Min(u.lv, 50)) * Tool.Rdm(0.9f, 1.1f);
		currS = baseS;
		model.SportStand();
	}

	public bool IsEndOver()
	{
		return state == SportState.End || state == SportState.Over;
	}

	/// <summary> Back to running speed after a jump, a fall or a speed change. </summary>
	public void Revert()
	{
		currS = baseS;
		effEnd = 0;
	}

	public void Go()
	{
		model.SportGo(currS);
	}

	/// <summary> Runs one frame; raceTime is the time since the start. </summary>
	public void Update(float raceTime)
	{
		if (effEnd > 0 && Time.time >= effEnd) {
			Revert();
			model.SportGo(currS);
		}
		float step = state == SportState.Fall ? 0 : currS * Time.deltaTime;
		dist += step;
		Tool.CompDeltaX(model, step);
		MeetProp();
		if (dist >= SportMgr.i.trackLen) {
			state = SportState.End;
			time = Mathf.Round(raceTime * 100) / 100;
			model.SportStand();
		}
	}

	void MeetProp()
	{
		if (effEnd > 0 || propIdx >= SportMgr.i.props.Count) return;
		PropData prop = SportMgr.i.props[propIdx];
		PropType type = prop.type;
		if (dist < prop.midH + type.offset - type.range / 2) return;
		propIdx++;
		if (type.isFit) {
			bool isPass = Tool.IsRdm(type.fit);
			float t = type.speedTs.Length > (isPass ? 0 : 1) ? type.speedTs[isPass ? 0 : 1] : 1f;
			if (isPass) model.SportJump(t);
			else model.SportFall(t);
			effEnd = Time.time + t;
		} else if (Tool.IsRdm(type.speedP)) {
			if (type.speedD != 0) {
				currS = Mathf.Max(baseS * 0.3f, currS + type.speedD);
				model.SportGoFreq(currS);
				effEnd = Time.time + type.speedV;
			} else {
				float t = type.speedTs.Length > 0 ? type.speedTs[0] : 1f;
				model.SportFall(t);
				effEnd = Time.time + t;
			}
		}
	}

	public void Gc()
	{
		model.sDog = null;
		DogMgr.i.GcDog(model);
	}
}
