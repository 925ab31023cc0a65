/*
 * Holds shared graph defaults and the delegate types used to ask another object for a graph view,
 * the series to update or the scaling properties.
 */
using System;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects
{
    public static class GraphDefinitions
    {

        /// <summary>
        /// Represent a delegate that handles a call of getting a given graph view present in the element
        /// </summary>
        [CLSCompliant(false)]
        public delegate IGraphView GetGraphView();
        public delegate SeriesToUpdateResponse GetSeriesToUpdateResponseDelegate();

        /// <summary>
        /// Member names for the Y and X values, held as strings.
        /// </summary>
        public static string YPath = "YValue";
        public static string XPath = "XValue";
        /// <summary>
        /// These defaults are public static fields, not constants, so an assignment anywhere
        /// changes them for every graph that reads them afterwards.
        /// </summary>
        public static double YAxisFromDefaultValue = 0;
        public static double YAxisToDefaulttValue = 100;
        public static int XAxisFromDefaultValue = 0;
        public static double XAxisToDefaultValue = 200;
        public static double YAxisStepDefaultValue = 10;
        public static double XAxisStepDefaultValue = 20;
        /// <summary>
        /// Separate sample-count defaults: 200 in general and 1000 for the time-based case.
        /// </summary>
        public static int MaxNumSamplesDefaultValue = 200;
        public static int MaxNumSamples_TimeBased_DefaultValue = 1000;
        public static int DefaultPointSize = 5;
        public static int DefaultStrokeThickness = 1;

        public delegate IScaleProperties GetScaleProperties();
    }
}
