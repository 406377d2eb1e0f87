/*
 * Unity component holding a tip direction, tip text and pick flag.
 */
using UnityEngine;

public class MsgRecvr : MonoBehaviour {
	public Dir tipDir;
	public string tipTxt;
	public bool isPick;
}
