/// <summary>
/// One row of the mailbox (listAskSend: a request received) or of the send-life / ask-life pickers.
/// </summary>
public class MailBoxAskSendInfo
{
    public string userID;
    public bool bCheckbox;
    public string Draw_msg;
    public string strRequestID;
    public string strData;   // "life~Send~1" or "life~Ask~1"
}
