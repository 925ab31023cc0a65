/*
 * Pairs an optional probe symbol for each axis of an XY graph and derives from them which plotting
 * style applies. A symbol that is a whole array (IsArray and not IsAnArrayElement) allows burst
 * mode and forbids plot mode. With no symbol set, neither mode is allowed. The index-table flags
 * are plain stored settings.
 */
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.Model.Common
{
    public sealed class XYSymbolSerie
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public XYSymbolSerie()
        {
            SymbolForXAxis = null;
            SymbolForYAxis = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Configured just means non-null, so assigning null to SymbolForXAxis clears it again.
        /// </summary>
        public bool SymbolForXAxisConfigured { get { return SymbolForXAxis != null; } }
        public bool SymbolForYAxisConfigured { get { return SymbolForYAxis != null; } }

        public ProbeSymbol SymbolForXAxis { get; set; }
        public ProbeSymbol SymbolForYAxis { get; set; }

        public bool IsBurstModeAllowed { 
            get {
               bool IsXSymbolExpectingBurstMode = false;
               bool IsYSymbolExpectingBurstMode = false;

                // Eje X
                if (SymbolForXAxisConfigured)
                {
                    if (SymbolForXAxis.IsArray && !SymbolForXAxis.IsAnArrayElement)
                    {
                        IsXSymbolExpectingBurstMode = true;
                    }
                }

                // Eje Y
               if(SymbolForYAxisConfigured)
                   if (SymbolForYAxis.IsArray && !SymbolForYAxis.IsAnArrayElement)
                   {
                       IsYSymbolExpectingBurstMode = true;
                   }

               // Either axis holding a whole array is enough. Example: X is a scalar and Y is a
               // full array, so this returns true.
               return IsXSymbolExpectingBurstMode | IsYSymbolExpectingBurstMode;
             }
        }


        /// <summary>
        /// Mirrors IsBurstModeAllowed. When at least one symbol is set the two results are
        /// opposite, and when no symbol is set both are false.
        /// </summary>
        public bool IsPlotModeAllowed {
            get
            {
                // Se tiene que tener seleccionado al menos un simbolo
                if (SymbolForXAxisConfigured || SymbolForYAxisConfigured)
                {
                    // Validacion del eje X
                    if (SymbolForXAxisConfigured)
                    {
                        if (SymbolForXAxis.IsArray && !SymbolForXAxis.IsAnArrayElement)
                        {
                            return false;
                        }
                    }

                    // Validacion del eje Y
                    if (SymbolForYAxisConfigured)
                    {
                        if (SymbolForYAxis.IsArray && !SymbolForYAxis.IsAnArrayElement)
                        {
                            return false;
                        }
                    }

                    // Example: X is a single array element and Y is unset. Both checks pass, so
                    // the result is true.
                    return true;
                }

                return false;
            }
        }

        public bool UseIndexTable { get; set; }
        

        bool _useIndexOfXSymbol_ForYValue;
        public bool UseIndexOfXSymbol_ForYValue { get { return _useIndexOfXSymbol_ForYValue; } set { _useIndexOfXSymbol_ForYValue = value; } }

        bool _useIndexOfYSymbol_ForXValue;
        public bool UseIndexOfYSymbol_ForXValue { get { return _useIndexOfYSymbol_ForXValue; } set { _useIndexOfYSymbol_ForXValue = value; } }

        public string SymbolPathForXAxis {
            // Reads Path directly, so SymbolForXAxis must be set first; with it null this throws
            // NullReferenceException. The same holds for SymbolPathForYAxis.
            get { return SymbolForXAxis.Path; }
        }

        public string SymbolPathForYAxis
        {
            get { return SymbolForYAxis.Path; }
        }

        #endregion
    }
}
