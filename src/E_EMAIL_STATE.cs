/*
 * Mail state codes start at 1, so zero matches no member.
 */
using UnityEngine;
public enum E_EMAIL_STATE
{
	TYPE_BID_OTHER = 1,
	TYPE_BID_SUCC,
	TYPE_BID_SUCC_GET_MONEY,
	TYPE_OFF,
	TYPE_OFF_BACK_MONEY,
	TYPE_BUY_SUCC,
	TYPE_BUY_SUCC_GET_MONEY,
	TYPE_BUY_BACK_MONEY,
	TYPE_OVER_DUE_OFF
}
