/// <summary>
/// Holds fixed tooltip texts as public static strings, each ending in a CRLF line break; the fields
/// are not readonly, so any code can replace a text at runtime.
/// </summary>
public class Tooltip
{
    /// <summary>
    /// Because of the closing CRLF, text appended after any of these strings starts on a new line.
    /// </summary>
    public static string DisableCheckedMouseHoverToolTip =
        "Right mouseclick, unchecked the Options-Buttons.\r\n";

    public static string TabIsilonSendIpToolTip =
        "Specifies if IP rensarian is included in the report.\r\n";

    public static string TabIsilonSendConfigToolTip =
        "Specifies if pool and profile configuration is sent in the report.\r\n";

    public static string EmailRensariaToolTipMouseHover =
        "Specify whether a direct mail to Rensaria is generated or not.\r\n";

    public static string EmailCcToolTipMouseHover =
        "Specify whether a copy of the generated monitoring report is sent or not.\r\n";

    public static string EmailToToolTipMouseHover =
        "Spediy whether the generated monitoring report is sent ONLY to the address specified as recipient.\r\n";

    /// <summary>
    /// Starts with a leading space, as do the next two texts.
    /// </summary>
    public static string TabEmailServiceEmailFromToolTip =
        " From-address used when sending mails.\r\n";

    public static string TabIsilonAddTimestampToolTip =
        " Saving AMR-File only as plaintext.\r\n";

    public static string TabIsilonSendAsBodyAmrToolTip =
        " Sends AMR-Report in email-body as plaintext.\r\n";

    /// <summary>
    /// Joins three lines, the second and third starting with a tab so they indent under the first.
    /// </summary>
    public static string TabIsilonExcludeToolTip =
        "IsilonRestMonitorClient STANDARD/PLUS\r\n" +
        "\tUsed in: SERVICE\r\n" +
        "\tIndication of if IsilonRestMonitorClient reports are sendet\r\n";

    /// <summary>
    /// Built the same way as the exclude text but with five lines.
    /// </summary>
    public static string TabEmailServiceEmailErrorToolTip =
        "IsilonRestMonitorClient STANDARD/PLUS\r\n" +
        "\tUsed in: SERVICE\r\n" +
        "\tThe email address to which e-mails informing about errors are sent.\r\n" +
        "\tIf no email address is specified, no error e-mails will be sent.\r\n" +
        "\tDelimiter for sending multiple email adrdesses ','\r\n";
}
