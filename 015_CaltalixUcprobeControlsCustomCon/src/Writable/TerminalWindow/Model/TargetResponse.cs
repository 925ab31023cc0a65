/*
 * Represents one line shown in the terminal window: its text, its time and the icon beside it. The
 * constructor picks a default arrow icon and keeps the list of icon rules. Each time Message is
 * set, the text is checked against those rules, and the first match replaces the icon and is
 * recorded in IconLogicUsed. Property changes are announced through PropertyChanged.
 */
using System;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Title = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Model
{
    public class TargetResponse : INotifyPropertyChanged
    {
        /// <summary>
        /// Points to the rule whose keyword last matched the message; until a match, it holds the
        /// default item built in the constructor.
        /// </summary>
        public IconLogicItem IconLogicUsed;
        private readonly IEnumerable<IconLogicItem> iconLogic;
        private BitmapSource trace;
        private string message;
        private DateTime time;

        public event PropertyChangedEventHandler PropertyChanged;
        
        public BitmapSource TraceIcon
        {
            get
            {
                return this.trace;
            }
            set
            {
                this.trace = value;
                this.OnPropertyChange("TraceIcon");                
            }
        }

        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
                this.OnPropertyChange("Message");

                //We analyze our message for the keywords in our logic list
                // Every time our control gets a new message a comparison occurs
                if (this.iconLogic != null)
                {
                    // Matching is a case-insensitive substring test in the list's order and stops
                    // at the first hit, so an empty keyword matches every message. For example,
                    // with rules "error" then "ok", the message "Build OK" becomes "build ok" and
                    // selects the ok rule. If no rule matches, the previous icon and rule stay.
                    string messageLower = this.message.ToLower();
                    foreach (var icon in this.iconLogic)
                    {
                        if (messageLower.Contains(icon.Keyword.ToLower()))
                        {
                            this.IconLogicUsed = icon;
                            this.TraceIcon = icon.Icon;
                            break;
                        }
                    }
                }
            }
        }

        public DateTime Time
        {
            get
            {
                return this.time;
            }
            set
            {
                this.time = value;
                this.OnPropertyChange("Time");
            }
        }

        public TargetResponse(IEnumerable<IconLogicItem> iconLogic, bool isTrace = true)
        {
            // Assigns the field directly, so no change notification is raised while constructing.
            if(isTrace)
                this.trace = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_Icon_TrcArrow_Image);
            else
                this.trace = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_Icon_CmdArrow_Image);
            this.iconLogic = iconLogic;
            this.IconLogicUsed = new IconLogicItem() { Icon = this.trace, Keyword = string.Empty, Path = string.Empty };
        }

        public void OnPropertyChange(string property)
        {
            if (this.PropertyChanged == null)
                return;

            this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
