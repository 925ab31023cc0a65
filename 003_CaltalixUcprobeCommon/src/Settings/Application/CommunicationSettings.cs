/*
 * Holds the communication settings (endianness, sample speed and statistics mode) plus a list of
 * interface settings objects. Load and Save pass through to every entry of Interfaces, and Save
 * nests each entry's XML under an interfaces element inside a communication element. Choosing an
 * interface through SelectedInterface clears every entry's flag, sets the chosen one's, and then
 * reports that entry's settings type through the callback given to the constructor.
 */
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Caltalix.Ucprobe.Common.Settings.Application
{
    public class CommunicationSettings : ISettings
    {
        #region Delegates

        public delegate void OnSelectedInterfaceDelegate(SettingsType currentInterface);

        #endregion

        #region Constructors

        /// <summary>
        /// The callback may be null; SetSelectedInterface checks for that before calling it.
        /// InitProperties runs after the callback is stored, so the defaults are in place once
        /// construction ends.
        /// </summary>
        public CommunicationSettings(OnSelectedInterfaceDelegate onSelectedInterfaceChanged)
        {
            this.OnSelectedInterface = onSelectedInterfaceChanged;
            this.InitProperties();
        }

        #endregion

        #region Private members

        private OnSelectedInterfaceDelegate OnSelectedInterface { get; set; }

        #endregion

        #region Properties

        public bool IsSelected { get; set; }

        public EndiannessMode EndianMode { get; set; }

        public int SampleSpeed { get; set; }

        public StatisticsMode StatisticsMode { get; set; }

        /// <summary>
        /// Starts as an empty list. Load, Save and the SelectedInterface setter all loop over it,
        /// so assigning null makes those calls throw.
        /// </summary>
        public IList<ISettings> Interfaces { get; set; }

        /// <summary>
        /// The getter returns the first entry whose IsSelected is true, or null when none is. The
        /// setter dereferences its value, so it needs a non-null value.
        /// </summary>
        public ISettings SelectedInterface
        {
            get
            {
                return this.GetSelectedInterface();
            }

            set
            {
                this.SetSelectedInterface(value);
            }
        }

        #endregion

        #region ISettings members
        public void PerformSavingProcess() { }

        public void Load()
        {
            foreach (var @interface in this.Interfaces)
            {
                @interface.Load();
            }
        }

        public XElement Save()
        {
            XElement communication = new XElement("communication");
            XElement interfaceTypes = new XElement("interfaces");
            // A StatisticsMode or EndianMode outside the two mapped cases yields null, and
            // SetAttributeValue with null leaves that attribute out of the element.
            communication.SetAttributeValue("updateMode", this.GetUpdateMode());
            communication.SetAttributeValue("endianMode", this.GetEndianMode());
            communication.SetAttributeValue("sampleSpeed", this.SampleSpeed);

            foreach (var @interface in this.Interfaces)
            {
                interfaceTypes.Add(@interface.Save());
            }

            communication.Add(interfaceTypes);

            return communication;
        }

        public void Refresh() { }

        #endregion

        /// <summary>
        /// Reports NotApplied rather than one of the interface types.
        /// </summary>
        public SettingsType GetSettingsType()
        {
            return SettingsType.NotApplied;
        }

        public string GetSettings()
        {
            // Needs a selected interface. With none, SelectedInterface is null and this call
            // throws. A result of "a,b," is returned as "a,b".
            return RemoveLastCommaCharacter(this.SelectedInterface.GetSettings());
        }

        #region Private methods

        private ISettings GetSelectedInterface()
        {
            var selectedInterface = this.Interfaces.FirstOrDefault(i => i.IsSelected);
            
            return selectedInterface;
        }

        /// <summary>
        /// All flags are cleared before the new one is set, and the callback runs last, so a
        /// handler that reads SelectedInterface already sees the new choice.
        /// </summary>
        private void SetSelectedInterface(ISettings value)
        {
            foreach (var @interface in this.Interfaces)
            {
                @interface.IsSelected = false;
            }

            value.IsSelected = true;
            if (this.OnSelectedInterface != null)
                this.OnSelectedInterface(value.GetSettingsType());
                
        }

        private static string RemoveLastCommaCharacter(string value)
        {
            var result = value;

            // Removes at most one trailing comma: "a,," becomes "a,". Null or empty input comes
            // back unchanged.
            if (!string.IsNullOrEmpty(value) && value[value.Length - 1] == ',')
                result = value.Remove(value.Length - 1, 1);

            return result;
        }
        
        private string GetEndianMode()
        {
            string mode = null;

            switch (this.EndianMode)
            {
                case EndiannessMode.LittleEndian:
                    mode = "Little"; break;
                case EndiannessMode.BigEndian:
                    mode = "Big"; break;
            }

            return mode;
        }

        private string GetUpdateMode()
        {
            string mode = null;

            switch (this.StatisticsMode)
            {
                case StatisticsMode.SymbolsPerSecond:
                    mode = "symbols";
                    break;
                case StatisticsMode.BytesPerSecond:
                    mode = "bytes";
                    break;
            }

            return mode;
        }

        /// <summary>
        /// EndianMode and IsSelected are not set here, so they keep their type defaults.
        /// </summary>
        private void InitProperties()
        {
            this.StatisticsMode = StatisticsMode.BytesPerSecond;
            this.SampleSpeed = 8;
            this.Interfaces = new List<ISettings>();
        }

        #endregion
    }
}
