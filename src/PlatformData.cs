using System.Collections.Generic;

/// <summary>
/// A web platform's own data: the player's friends on the platform, kept until the server has told which of them
/// play the game (u/7).
/// </summary>
public class PlatformData {
	private List<User> frds;

	public void Init() {
		frds = new List<User>();
	}

	public void AddFrd(User u) {
		DelFrd(u.platId);
		frds.Add(u);
	}

	public void DelFrd(string platId) {
		frds.RemoveAll(u => u.platId == platId);
	}

	public User[] GetFrds() {
		return frds.ToArray();
	}

	// The platform ids, comma separated, as "cu" of u/7.
	public string GetFrdIds() {
		string[] ids = new string[frds.Count];
		for (int n = 0; n < ids.Length; n++) {
			ids[n] = frds[n].platId;
		}
		return string.Join(",", ids);
	}

	public void Gc() {
		frds.Clear();
	}
}
