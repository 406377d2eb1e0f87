/*
 * Market tab look: an enabled tab draws in full colour at depth 1, and a disabled tab is greyed to
 * 0.63 at depth -1.
 */
using UnityEngine;

/**
 * 商城的标签单个页签属性脚本
 */
public class TabItemAttr : MonoBehaviour {
	
	public UISprite m_tabBg;
	public UISprite m_tabIcon;
	
	public void Enable(bool bAble) {
		if (bAble) {
			m_tabBg.color = new Color(1, 1, 1, 1);
			m_tabIcon.color = new Color(1, 1, 1, 1);
			m_tabBg.depth = 1;
		} else {
			m_tabBg.color = new Color(0.63f, 0.63f, 0.63f, 1);
			m_tabIcon.color = new Color(0.63f, 0.63f, 0.63f, 1);
			m_tabBg.depth = -1;
		}
	}
}
