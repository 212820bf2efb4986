/*
 * Appends a quoted earlier message to an HTML body, below a rule and an attribution line.
 */
using System;
using System.Globalization;

public static class EmailExtensions
{
    public static string AddReplyBodyMessage(this string mainBody, string replyMessageBody, DateTime replyMessageDate, string replyMessageFrom)
    {
        // Formats the date with the it-IT "f" pattern (full date, short time), whatever the
        // current culture is.
        string replyMessage = "<hr><br>Il " + replyMessageDate.ToString("f", CultureInfo.GetCultureInfo("it-IT")) + ", " + replyMessageFrom + " ha scritto:<br>" + replyMessageBody;
        mainBody += "<br>" + replyMessage;
        return mainBody;
    }
}
