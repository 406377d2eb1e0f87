/// <summary>
/// Pages UserUi opens: lists of the news screen (NewsUI.SHOW_TYPE_INTER, SHOW_TYPE_BTY_VOTE) and pages of the baby
/// screen.
/// </summary>
public enum MsgType
{
    INTER = 5,
    VOTE = 10,
    GiveDog = 12,
    ButyTicket = 13
}
