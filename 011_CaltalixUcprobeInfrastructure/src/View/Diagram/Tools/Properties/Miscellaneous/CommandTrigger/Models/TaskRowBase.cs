/*
 * Holds the bindable, serializable settings of one command trigger task, each setter storing its
 * value and raising PropertyChanged with the property's name. Setting Control also mirrors the
 * control's instance name into a string, and setting TypeOfTaskIndex also sets TypeOfTask by
 * casting. MemoryAddress and ValueToWrite validate their text and throw ApplicationException on
 * bad input; they assign the field before checking, so after a throw the rejected text stays
 * stored and no change is announced.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Caltalix.Ucprobe.Infrastructure.ErrorHandling;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.Models
{
    [Serializable]
    public class TaskRowBase : INotifyPropertyChanged
    {
        // events that fires when property is changed       
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter calls this after assigning its field, so handlers see the new value.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        } // end OnPropertyChanged              

        private int delayTime;
        /// <summary>
        /// Sets a delay time in seconds from the previous task finish time.
        /// </summary>
        public int DelayTime
        {
            get { return this.delayTime; }
            set { this.delayTime = value; OnPropertyChanged("DelayTime"); }
        }

        private String location;
        /// <summary>
        /// Sets the location
        /// </summary>
        public String Location
        {
            get { return this.location; }
            set { this.location = value; OnPropertyChanged("Location"); }
        }

        private String arguments;
        /// <summary>
        /// Sets the arguments
        /// </summary>
        public String Arguments
        {
            get { return this.arguments; }
            set { this.arguments = value; OnPropertyChanged("Arguments"); }
        }

        private double volume;
        /// <summary>
        /// Sets the volume of the audio
        /// </summary>
        public double Volume
        {
            get
            { return volume; }
            set
            { volume = value; OnPropertyChanged("Volume"); }
        }

        /// <summary>
        /// Kept in step by the Control setter: the control's ControlInstanceName, or an empty
        /// string when Control is set to null; it raises no change event of its own.
        /// </summary>
        public String ControlToWhomWePointInstanceName { get; set; }

        private ICommandTriggerProperties control;
        /// <summary>
        /// The instance we want to change/trigger
        /// </summary>
        public ICommandTriggerProperties Control
        {
            get
            {
                return this.control;
            }
            set
            {
                if (value != null)
                {
                    this.ControlToWhomWePointInstanceName = value.ControlInstanceName;
                }
                else
                {
                    this.ControlToWhomWePointInstanceName = string.Empty;
                }

                this.control = value;
                OnPropertyChanged("Control");
            }
        }

        private int armDisarm;
        /// <summary>
        /// Arm or disarm the above selected control
        /// </summary>
        public int ArmDisarm
        {
            get
            { return armDisarm; }
            set
            { armDisarm = value; OnPropertyChanged("ArmDisarm"); }
        }


        private TaskType typeOfTaks;
        /// <summary>
        /// Sets the type of task
        /// </summary>
        public TaskType TypeOfTask
        {
            get
            { return typeOfTaks; }
            set
            { typeOfTaks = value; OnPropertyChanged("TypeOfTask"); }
        }

        private int typeOfTaksIndex;
        /// <summary>
        /// Sets the index of the type of task
        /// </summary>
        public int TypeOfTaskIndex 
        {
            get
            {
                return typeOfTaksIndex;
            }
            set
            {
                // The index is stored and announced before TypeOfTask changes, so TypeOfTask's
                // notification comes second. The cast has no range check: an index with no named
                // TaskType still sets TypeOfTask, and TaskRow's column headers then throw for it.
                typeOfTaksIndex = value;
                OnPropertyChanged("TypeOfTaskIndex");
                this.TypeOfTask = (TaskType)(value);
            }
        }

        private string memoryAddress;
        /// <summary>
        /// Sets the memory address
        /// </summary>
        public string MemoryAddress
        {
            get
            { return this.memoryAddress; }

            set
            {
                // Null becomes an empty string and surrounding whitespace is dropped; an empty
                // result passes both checks below and is accepted.
                this.memoryAddress = (value ?? string.Empty).Trim();

                #region check entry

                // The prefix test is case-sensitive: 0x1F and 0x1f pass as hex, 0xZZ fails as hex,
                // and 0X1F falls to the decimal branch, where the X fails it. Without the prefix
                // only digits pass, so 123 is accepted and -5 or 12.5 is rejected.
                if(Regex.Match(memoryAddress, "^0x").Success)
                {
                    if (!Regex.Match(memoryAddress, "(?i)^0x[0-9a-f]+$").Success)
                    {
                        throw new ApplicationException("Invalid hex value");
                    }
                }
                else
                {
                    if (Regex.Match(memoryAddress, @"[^\d]").Success)
                    {
                        throw new ApplicationException("Invalid numeric value");
                    }
                }

                #endregion

                OnPropertyChanged("MemoryAddress");
            }
        }

        private string valueToWrite;
        /// <summary>
        /// Sets the value to write
        /// </summary>
        public string ValueToWrite
        {
            get
            { return this.valueToWrite; }

            set
            {
                // Only null is normalised here; trimming is applied to each comma-separated item
                // below.
                this.valueToWrite = (value ?? string.Empty);

                #region validate

                if (!string.IsNullOrEmpty(valueToWrite))
                {
                    // Every item must parse as one byte: decimal 0 to 255, or 0x followed by hex
                    // up to FF. For 10, 0xFF, 256 the last item fails; an empty item from 1,,2 or
                    // a trailing comma, or a bare 0x, also throws.
                    string[] values = (from x in valueToWrite.Split(',') select x.Trim()).ToArray();
                    foreach (var v in values)
                    {
                        if (Regex.Match(v, "^0x").Success)
                        {
                            byte temp;
                            if (!byte.TryParse(v.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out temp))
                            {
                                throw new ApplicationException("Invalid entry");
                            }
                        }
                        else
                        {
                            byte temp;
                            if (!byte.TryParse(v, out temp))
                            {
                                throw new ApplicationException("Invalid entry");
                            }
                        }
                    }
                }

                #endregion

                OnPropertyChanged("ValueToWrite");
            }
        }

        /// <summary>
        /// No range check is made here; an index past the resource tracks makes TaskRow's
        /// SelectedTrack return null.
        /// </summary>
        private int trackIndex;
        /// <summary>
        /// Sets the index of the selected track index
        /// </summary>
        public int TrackIndex
        {
            get
            {
                return trackIndex;
            }
            set
            {
                trackIndex = value;
                OnPropertyChanged("TrackIndex");
            }
        }
    }
}
