/*
 * Adds to the task row model the header text each task type shows in its two columns, a bindable
 * visibility for the row's delete button, and playback of built-in audio tracks. Tracks are found
 * once by reflection over the language resource class and cached in a static array; the base
 * class's TrackIndex picks one. PlaySelectedTrack plays it on a background task, guarded by a
 * static flag shared by every row so only one track plays at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.ErrorHandling;
using System.Threading.Tasks;
using System.Threading;
using System.Reflection;
using Caltalix.Ucprobe.Infrastructure.Resources;
using System.IO;
using System.Media;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.Models
{
    [Serializable]
    public class TaskRow : TaskRowBase
    {
        public System.Collections.Generic.Dictionary<string, Object> ViewObjects = new Dictionary<string, object>();

        public String Column1
        {
            get
            {
                // Each handled TaskType maps to a fixed header; any other value, such as one
                // produced by casting an unmatched TypeOfTaskIndex, throws
                // NotImplementedException. Column2 has the same cases, so a new task type needs a
                // case in both.
                switch (this.TypeOfTask)
                {
                    case TaskType.StartExe:
                        return "Location";
                    case TaskType.PlayAudio:
                        return "Location";
                    case TaskType.ArmOrDisarmControl:
                        return "Control";
                    case TaskType.TriggerControl:
                        return "Control";
                    case TaskType.WriteValue:
                        return "Memory Address";
                    default:
                        throw new NotImplementedException("");
                }
            }
        }

        public String Column2
        {
            get
            {
                switch (this.TypeOfTask)
                {
                    case TaskType.StartExe:
                        return "Args";
                    case TaskType.PlayAudio:
                        return "Volume";
                    case TaskType.ArmOrDisarmControl:
                        return "Arm/Disarm";
                    case TaskType.TriggerControl:
                        // TriggerControl takes no second parameter, so its header is empty.
                        return "";
                    case TaskType.WriteValue:
                        return "Value";
                    default:
                        throw new NotImplementedException("");
                }
            }
        }

        private Visibility isDeleteButtonVisisble;
        /// <summary>
        /// Sets the visibility of the button if it is visible or not
        /// </summary>
        public Visibility IsDeleteButtonVisisble
        {
            get
            {
                return isDeleteButtonVisisble;
            }
            set
            {
                isDeleteButtonVisisble = value;
                this.OnPropertyChanged("IsDeleteButtonVisisble");
            }
        }

        static PropertyInfo[] allTracks;
        /// <summary>
        /// Gets all the tracks contained in the resource assembly
        /// </summary>
        public static  PropertyInfo[] AllTraks
        {
            get
            {
                if (allTracks == null)
                {
                    // Matches every resource property whose name contains Audio_CommandTrigger;
                    // TrackIndex positions refer to the order this query returns, and the array is
                    // built on first access and kept for the life of the process.
                    allTracks = (from x in typeof(Resources.Language.Infrastructure).GetProperties()
                                 where x.Name.Contains("Audio_CommandTrigger")
                                 select x).ToArray();
                }
                return allTracks;
            }
        }

        protected UnmanagedMemoryStream SelectedTrack
        {
            get
            {
                try
                {
                    // Failures become null rather than exceptions: with three matching tracks,
                    // TrackIndex 5 throws IndexOutOfRangeException, the catch returns null, and
                    // PlaySelectedTrack returns without playing. A property whose value is not an
                    // UnmanagedMemoryStream also yields null through the as cast.
                    PropertyInfo obj = TaskRow.AllTraks[this.TrackIndex];
                    return obj.GetValue(null, null) as UnmanagedMemoryStream;
                }
                catch
                {
                    return null;
                }
            }
        }
        static bool isPlaying = false;
        /// <summary>
        /// Plays the track the user has selected
        /// </summary>
        public void PlaySelectedTrack()
        {
            var track = this.SelectedTrack;
            if (track == null)
            {
                return;
            }
            // A call made while any row is playing is dropped, not queued.
            if (isPlaying)
            {
                return;
            }
            isPlaying = true;
            Task.Factory.StartNew(() =>
            {
                // PlaySync blocks only the worker thread; the finally clears the flag even if
                // playback throws, so later calls can play again.
                try
                {
                    SoundPlayer player = new SoundPlayer(track);
                    player.PlaySync();
                    track.Dispose();
                }
                finally
                {
                    Thread.Sleep(0);
                    isPlaying = false;
                }                
            });            
        }
    }
}
