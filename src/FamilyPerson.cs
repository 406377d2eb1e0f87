/*
 * Plain record for one family member: ids, names, level, contribution, post, online state and
 * avatar.
 */
using UnityEngine;

public class FamilyPerson
{
    public int f_id;
    public string f_name;
    public string t_userid;
    public string t_name;
    public int t_lv;
    public int t_juanxian;
    public int t_post;

    public bool t_lineState; //在线状态 true; false 离线

    public string headURL;
    public int imgVer = 1;
}
