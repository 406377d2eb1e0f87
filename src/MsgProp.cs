using System;

/// <summary>
/// One message of the message table (xml/lang/msg_prop): its id, title and content, whose {0}, {1}... take the
/// alert's values; TipDlg also queues its own texts (isId false) with their buttons and calls in one.
/// </summary>
public class MsgProp
{
    public string Id;
    public string Title;
    public string Content;
    /// <summary>TipDlg.TYPE_ALERT or TYPE_CONFIRM.</summary>
    public int type;
    /// <summary>The content is the table's, to be filled with param; false for a text shown as given.</summary>
    public bool isId = true;
    public object[] param;
    public BtnClickCall okCall;
    public object okParam;
    public BtnClickCall cancelCall;
    public object cancelParam;
    public string strOK;
    public string strCancel;

    public string GetMsgContent(params string[] paramValues)
    {
        return Format(Content, paramValues);
    }

    public string GetFormatContent()
    {
        return isId ? Format(Content, param) : Content;
    }

    /// <summary>The text with the values put in; as it is when there are none or they do not fit.</summary>
    public static string Format(string content, object[] values)
    {
        if (content == null || values == null || values.Length == 0)
        {
            return content;
        }
        try
        {
            return string.Format(content, values);
        }
        catch (FormatException)
        {
            return content;
        }
    }
}
