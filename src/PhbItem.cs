/*
 * One ranking-list row: user id, platform number, rank position, nickname and current score, plus
 * id, fname and type.
 */
using System;

public class PhbItem
{
    public String userId;
    public string platNum;

    public int nUserOrderIndex;

    public String userNickname;

    public int nUserCurValue;
    public string id;
    public string fname;
    public int type;

    public PhbItem()
    {
    }
}
