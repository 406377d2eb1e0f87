/*
 * One ranking entry: user id, nickname, rank, ticket count and apply id.
 */
using System.Net.Sockets;

public class BeautyPHBItem
{
    public BeautyPHBItem()
    {
    }

    public string m_strUserID;

    public int m_nUserOrder; // 用户排名

    public string m_strUserNickName;

    public int m_nTicketCount;

    public int m_nApplyID;
}
