using UnityEngine;

public class SocketClientManager : MonoBehaviour 
{
	
	private string ip = "127.0.0.1";
	
	// Use this for initialization
	void Start () 
	{
		// Connects on port 8080 to the address held in ip.
		Network.Connect (ip, 8080);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
