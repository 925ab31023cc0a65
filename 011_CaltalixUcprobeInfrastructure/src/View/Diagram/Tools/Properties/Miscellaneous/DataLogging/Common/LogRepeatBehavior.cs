/*
 * Holds the repeat settings for a logging session: on or off, a repeat count or an end date, and
 * whether the same log file is reused. The end date's time of day is kept in a TimeDefinition, and
 * the Until_Formatted_Value accessors keep Until and Time in step. Save writes these settings,
 * with the time as a nested element.
 */
using System;
using System.Xml.Linq;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common
{
    public sealed class LogRepeatBehavior
    {

        public LogRepeatBehavior()
        {
            IsEnabled = false;
            NumberOfTimes = 0;
            Time = new TimeDefinition();
            // Until starts as today's date at Time's default time of day, 00:00:00.100.
            Until = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Time.Hours, Time.Minutes, Time.Seconds, Time.Milliseconds);
           
            IsNumberOfTimesEnabled = true;
            IsUntilDateEnabled = false;
            UseSameLogFile = false;
        }

        public bool IsEnabled { get; set; }

        public bool UseSameLogFile { get; set; }

        public bool IsNumberOfTimesEnabled { get; set; }

        public bool IsUntilDateEnabled { get; set; }

        public int NumberOfTimes { get; set; }

        public DateTime Until { get; set; }

        public TimeDefinition Time { get; set; }

        /// <summary>
        /// Reading this property also rewrites Until, so the getter has a side effect.
        /// </summary>
        public DateTime Until_Formatted_Value { get { return GetFormattedUntilValue(); } set { SetFormattedUntilValue(value); } }

        public XElement Save()
        {
            var currentElement = new XElement("repeat");
            currentElement.SetAttributeValue("IsUntilDateEnabled", IsUntilDateEnabled);
            currentElement.SetAttributeValue("IsNumberOfTimesEnabled", IsNumberOfTimesEnabled);
            currentElement.SetAttributeValue("NumberOfTimes", NumberOfTimes);
            // Only the culture-dependent short date is written here, because the time of day is
            // stored in the nested time element.
            currentElement.SetAttributeValue("Until", Until.ToShortDateString());
            currentElement.SetAttributeValue("UseSameLogFile", UseSameLogFile);
            currentElement.SetAttributeValue("IsEnabled", IsEnabled);
            currentElement.Add(Time.Save());

            return currentElement;
        }

        /// <summary>
        /// Time wins over the time part already in Until. Example: Until holding 10:00 with
        /// Time.Hours 2 and the other fields at their defaults gives the same day at 02:00:00.100.
        /// Out-of-range Time fields make the DateTime constructor throw.
        /// </summary>
        private DateTime GetFormattedUntilValue()
        {
            Until = new DateTime(Until.Year, Until.Month, Until.Day, Time.Hours, Time.Minutes, Time.Seconds, Time.Milliseconds);
            return Until;
        }

        /// <summary>
        /// Splits the incoming value, with the time of day going into Time and the date into Until.
        /// </summary>
        private void SetFormattedUntilValue(DateTime value)
        {
            Time.Hours = value.Hour;
            Time.Minutes = value.Minute;
            Time.Seconds = value.Second;
            Time.Milliseconds = value.Millisecond;
            Until = new DateTime(value.Year,
                                 value.Month,
                                 value.Day,
                                 Time.Hours,
                                 Time.Minutes,
                                 Time.Seconds,
                                 Time.Milliseconds);
        }
    }
}
