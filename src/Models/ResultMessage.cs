/*
 * Defines a keyed message with its text and severity, and the severity levels, whose Description
 * attributes hold display labels in Dutch.
 */
using System.ComponentModel;

namespace TELRATEC.Application.Models
{
    public class ResultMessage
    {
        public int Key { get; set; }
        public string Message { get; set; }
        public ResultMessageTypeEnum resultMessageType { get; set; }
    }

    /// <summary>
    /// Values run from 0 to 3 in rising severity.
    /// </summary>
    public enum ResultMessageTypeEnum
    {
        [Description("Info")]
        Info = 0,
        [Description("Waarschuwing")]
        Warning = 1,
        [Description("Fout")]
        Error = 2,
        [Description("Kritische fout")]
        Critical = 3
    }
}
