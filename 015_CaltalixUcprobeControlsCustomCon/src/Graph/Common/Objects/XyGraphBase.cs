/*
 * Keeps the list of symbol series drawn on one XY graph and passes start, stop, update and
 * permission calls on to each series. The object registers itself with NamingService when built
 * and keeps the returned name. OnStartGraphUpdate appends the given series and then starts every
 * series in the list; OnStopGraphUpdate stops them all and empties the list. UpdateCurrentSeries
 * redraws only while the volatile update flag is set, and SetUpdateAllowed sets that flag for the
 * graph and each series.
 */
using System.Collections.Generic;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;


namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects
{
    public class XyGraphBase:IRegistrable
    {
        /// <summary>
        /// False until SetUpdateAllowed(true) is called, so UpdateCurrentSeries does nothing at
        /// first; volatile so a change made on another thread is seen by the update loop.
        /// </summary>
        private volatile bool _updateAllowed;

        #region Constructor and fields.

        public XyGraphBase()
        {
            // RegisteredName is set before InitFields, so the object is registered even before its
            // series list exists.
            RegisteredName = NamingService.Register(this);
            InitFields();
        }

        private void InitFields()
        {
            Series = new List<ISymbolSeries>();
        }
        #endregion

        #region External components   
            public GraphDefinitions.GetScaleProperties GetScalingProperties { get; set; }
            public List<ISymbolSeries> Series { get; set; }
        #endregion

        #region Implementation of IRegistrable.
            public string RegisteredName { get; set; }
            public string GetObjectPrefix() { return "XyGraphBase_";}
            public string GetRegistrableType() { return GetType().ToString(); }
            public string GetRegisteredName() { return RegisteredName; }
        #endregion
        
        #region Response managers.
            /// <summary>
            /// Routes an incoming value to the first series whose symbol path equals the update's
            /// path; updates for paths not in the list are dropped without error.
            /// </summary>
            public void OnUpdateReceived(ControlUpdate update) {
                var relatedSymbolSeries = Series.Find(
                    delegate(ISymbolSeries i) { return i.Symbol.Path == update.Symbol.Path; });
                if(relatedSymbolSeries!=null){
                    relatedSymbolSeries.OnUpdateReceived(update);
                }
            }
            public void UpdateCurrentSeries() {
                if(_updateAllowed) {
                    // The flag is checked again on every pass, so turning updates off midway stops
                    // the loop before the remaining series.
                    for (int i = 0; i < Series.Count  && _updateAllowed; i++) {
                        Series[i].Update();
                    }
                }
            }
        #endregion

        #region Graph Updates.
        /// <summary>
        /// SetSeries must run before StartSeries so the new series get started too. Series already
        /// in the list are started again as well, because the list is appended to, not replaced.
        /// </summary>
        internal void OnStartGraphUpdate(int samplingUpdateRate, IEnumerable<ISymbolSeries> seriesToBeUpdated, bool eraseTrace)
        {
            SetSeries(seriesToBeUpdated, eraseTrace);
            StartSeries(samplingUpdateRate);
        }
        internal void OnStopGraphUpdate() {
            StopSeries();
        }

        internal void SetUpdateAllowed(bool value) {
            _updateAllowed = value;
            foreach(var series in Series) {
                series.SetUpdateAllowed(value);
            }
        }
        #endregion

        #region Auxiliaries.
            private void SetSeries(IEnumerable<ISymbolSeries> seriesToBeUpdated, bool eraseTrace) {
                foreach (ISymbolSeries series in seriesToBeUpdated) {
                    // The erase flag is stamped onto each incoming series before it joins the
                    // list.
                    series.EraseTrace = eraseTrace;
                    Series.Add(series);
                }
            }
            private void StartSeries(int samplingUpdateRate) {
                foreach (ISymbolSeries series in Series)
                {
                    // Each series gets the graph's current scaling delegate just before starting,
                    // so set GetScalingProperties before this call.
                    series.GetScalingProperties = GetScalingProperties;
                    series.Start(samplingUpdateRate);
                }
            }
            private void StopSeries()
            {
                foreach (ISymbolSeries series in Series)
                { series.Stop(); }
                // Clearing after Stop means the next OnStartGraphUpdate begins with only the
                // series it is given.
                Series.Clear();
            }
        #endregion
    }
}
