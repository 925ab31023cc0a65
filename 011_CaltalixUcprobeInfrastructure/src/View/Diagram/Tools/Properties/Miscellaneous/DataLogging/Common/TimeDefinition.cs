/*
 * Holds an hours, minutes, seconds and milliseconds value that defaults to 100 ms and is not
 * checked against any range. Save writes it as a time element whose children come in the order
 * milliseconds, seconds, minutes, hour.
 */
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common
{
    public sealed class TimeDefinition 
    {

        public TimeDefinition()
        {
            // The default works out to 00:00:00.100, which LogRepeatBehavior uses as its initial
            // end-of-day time.
            Milliseconds = 100;
            Seconds = 0;
            Minutes = 0;
            Hours = 0;
            RateInformation = string.Empty;
        }

        public string RateInformation { get; set; }

        public int Milliseconds { get; set; }

        public int Seconds { get; set; }

        public int Minutes { get; set; }

        public int Hours { get; set; }


        public XElement Save()
        {
            var mainElement = new XElement("time");
            var millisecondsElement = new XElement("milliseconds");
            var secondsElement = new XElement("seconds");
            var minutesElement = new XElement("minutes");
            var hourElement = new XElement("hour");

            millisecondsElement.SetValue(Milliseconds);
            secondsElement.SetValue(Seconds);
            minutesElement.SetValue(Minutes);
            hourElement.SetValue(Hours);

            mainElement.Add(millisecondsElement);
            mainElement.Add(secondsElement);
            mainElement.Add(minutesElement);
            mainElement.Add(hourElement);

            return mainElement;
        }
    }
}
