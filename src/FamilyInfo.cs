/*
 * Plain records for one family's details and for one facility level with its contribution.
 */
using UnityEngine;

public class FamilyInfo
{
    public int f_id;
    public string f_name;
    public int f_level;
    public int f_num;
    public int f_money;
    public string f_leaderId;
    public string f_leaderName;
    public string f_declare;
    public string f_bulletin;
    public int f_fix;
    public int f_storage_lv;
    public int f_shop_lv;
    /// <summary>
    /// device_store and device_shop hold '|'-separated per-level values that FDeviceMgrMsg.Init
    /// parses.
    /// </summary>
    public string device_store;
    public string device_shop;
    public string expire_time;

    public string headURL;
    public int imgVer;

    public int f_pangming = -1; //磐铭 (1~5)

}

public class DeviceInfo
{
    public int lv;
    public int juanxian;
}
