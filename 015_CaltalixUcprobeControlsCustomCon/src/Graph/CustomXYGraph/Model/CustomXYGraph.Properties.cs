using System;
using System.Linq;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.Model.Common;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.Model
{
    /// <summary>
    /// Clase encargada de mantener la informacion del control dentro de la GUI
    /// </summary>
    public sealed partial class CustomXYGraph
    {
        #region Interface Methods

        #region Protected Properties

        /// <summary>
        /// View Model identifico de la clase que representa el comportamiento de la logica de la aplicacion en conjunto con la vista
        /// </summary>
        private CustomXYGraphViewModel ViewModel
        {
            // Returns null when ControlViewModel is not a CustomXYGraphViewModel, and the loaders
            // below then dereference it without a check.
            get { return ControlViewModel as CustomXYGraphViewModel; }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Inicializa el control con sus valores por defecto
        /// </summary>
        public override void InitControl(bool initColors)
        {
            // Defaults are applied first so that any attribute missing from a saved layout keeps
            // its default value when the layout is loaded.
            ControlViewModel.InitDefaultGraphicalLayout();
            
            if(initColors)
                ControlViewModel.InitColorStopsCollection();
        }

        /// <summary>
        /// Obtiene el prefijo que sera usado para identificar los objetos del control
        /// </summary>
        /// <returns>Prefijo de objeto con el que se identificaran los variables generadas</returns>
        public override string GetObjectPrefix()
        {
            // This prefix identifies the objects generated for this control, so changing it alters
            // the names produced for new instances.
            return "_CustomXYGraph";
        }

        /// <summary>
        /// Cuando el control es cargado en el diagrama
        /// </summary>
        /// <param name="node">Nodo que se cargo</param>
        public override void OnControlLoaded(XElement node)
        {
            // A null node means there is no saved layout to restore, so the control keeps whatever
            // InitControl set.
            if (node != null)
                SetNodeProperties(node, ViewModel);
        }

        /// <summary>
        /// Asigna propiedades al nodo cargado previamente
        /// </summary>
        /// <param name="node">Nodo al cual se quiere asignar propiedades</param>
        /// <param name="viewModel">ViewModel identificador del control</param>
        private void SetNodeProperties(XElement node, CustomXYGraphViewModel viewModel)
        {
            // Obtenemos los atributos del control y los asignamos a los propiedades del modelo grafico
            XElement innerContent = node.Element("innercontent");
            if (innerContent != null)
            {
                // Only the path innercontent/content is read; a layout missing either element is
                // ignored silently and no new serie is created.
                XElement content = innerContent.Element("content");
                if (content != null)
                {
                    // Obtenemos el definitions que contiene algunas de las propiedades grafica de la ventana y lo asociamos
                    XElement properties = content.Element("definitions");
                    // The definitions and symbolseries elements are optional and independent, so
                    // each one is checked on its own.
                    XElement symbolSeries = content.Element("symbolseries");

                    // Construimos ahora la serie que representa los datos estadisticos a gráficar
                    viewModel.CurrentSerie = new XYSymbolSerie();

                    // Si esta disponible el nodo de propiedades las cargamos
                    if (properties != null)
                        SetNodeDefinitions(properties, viewModel);

                    // Si el nodo de definicion del symbol serie existe, cargamos la informacion del mapa de símbolos que define el grafo
                    if(symbolSeries != null)
                        SetGraphSymbolSeries(symbolSeries, viewModel);
                }
            }
        }

        /// <summary>
        /// Indica cuales son los simbolos que definen el map de XY que serán ploteados por el grafo
        /// </summary>
        /// <param name="symbolSeries">Nodo de definicion de simbolos del grafo</param>
        /// <param name="viewModel">ViewModel identificador del control</param>
        private void SetGraphSymbolSeries(XElement symbolSeries, CustomXYGraphViewModel viewModel)
        {
            // Every serie element is visited, so when several are present the last one that names
            // a matching symbol wins for each axis.
            var series = symbolSeries.Elements("serie");
            // Paths are resolved only against the symbols the node currently holds; a saved path
            // with no match leaves that axis unassigned instead of failing.
            var currentSymbols = GetNode().GetSymbols();

            foreach (var serie in series)
            {
                // Procesamos los simbolos dentro de la serie que indican cuales son los de eje X y Y

                // Simbolo que representa al eje X
                var symbolPathForXAxisTag = serie.Attribute("SymbolPathForXAxis");

                // A missing attribute leaves the X symbol as it was, which after SetNodeProperties
                // is null.
                if(symbolPathForXAxisTag != null)
                {
                    // Obtengo el path del XAxis 
                    var symbolPathForXAxis = symbolPathForXAxisTag.Value;

                    // Buscamos el símbolo que coincida con el path definido para el XAxis
                    ProbeSymbol matchedSymbol =
                        currentSymbols.FirstOrDefault(symbol => symbol.Path.Equals(symbolPathForXAxis));

                    // Path.Equals is an ordinal, case-sensitive comparison, so a path saved with
                    // different casing will not match.
                    if (matchedSymbol != null && viewModel.CurrentSerie != null)
                    {
                        viewModel.CurrentSerie.SymbolForXAxis = matchedSymbol;
                    }
                }

                // Simbolo que representa al eje Y
                var symbolPathForYAxisTag = serie.Attribute("SymbolPathForYAxis");

                // The Y axis is resolved in the same way as the X axis and independently of it, so
                // one axis can load while the other stays unset.
                if (symbolPathForYAxisTag != null)
                {
                    // Obtengo el path del YAxis 
                    var SymbolPathForYAxis = symbolPathForYAxisTag.Value;

                    // Buscamos el símbolo que coincida con el path definido para el YAxis
                    ProbeSymbol matchedSymbol =
                        currentSymbols.FirstOrDefault(symbol => symbol.Path.Equals(SymbolPathForYAxis));

                    if (matchedSymbol != null && viewModel.CurrentSerie != null)
                    {
                        viewModel.CurrentSerie.SymbolForYAxis = matchedSymbol;
                    }
                }
            }
        }

        /// <summary>
        /// Asigna propiedades configuradas a nuestro diagrama
        /// </summary>
        /// <param name="properties">Colección de atributos que debe contener nuestro diagrama</param>
        /// <param name="viewModel">ViewModel identificador del control</param>
        private void SetNodeDefinitions(XElement properties, CustomXYGraphViewModel viewModel)
        {
            // Title: Titulo del diagrama
            XAttribute title = properties.Attribute("ChartTitle");
            // An empty attribute still sets the title, to the empty string.
            if (title != null)
            {
                string nodeChartTitle = title.Value;
                viewModel.ChartTitle = nodeChartTitle;
            }

            // UseIndexTable: Propiedad que indica si se deberá usar la tabla de indices, esto es util cuando estamos dibujando graficas como ANtenna Pattern y Circle Polar Diagram.
            XAttribute nUseIndexTable = properties.Attribute("UseIndexTable");
            // Each assignment in this method happens only when its attribute is present.
            // bool.Parse accepts "True" or "False" in any case, with surrounding whitespace; any
            // other text throws FormatException and stops the rest of the load, including
            // ReloadProperties.
            if (nUseIndexTable != null)
            {
                string useIndexTableInString = nUseIndexTable.Value;
                viewModel.UseIndexTable = bool.Parse(useIndexTableInString);
            }

            // UseIndexOfXSymbol_ForYValue: Propiedad que indica si se deberá usar la tabla de indice del símbolo X como Y, esto es util cuando estamos dibujando graficas como ANtenna Pattern y Circle Polar Diagram.
            XAttribute nUseIndexOfXSymbol_ForYValue = properties.Attribute("UseIndexOfXSymbol_ForYValue");
            if (nUseIndexOfXSymbol_ForYValue != null)
            {
                string useIndexOfXSymbol_ForYValue = nUseIndexOfXSymbol_ForYValue.Value;
                viewModel.UseIndexOfXSymbol_ForYValue = bool.Parse(useIndexOfXSymbol_ForYValue);
            }

            // UseIndexOfYSymbol_ForXValue: Propiedad que indica si se deberá usar la tabla de indice del símbolo Y como X, esto es util cuando estamos dibujando graficas como ANtenna Pattern y Circle Polar Diagram.
            XAttribute nUseIndexOfYSymbol_ForXValue = properties.Attribute("UseIndexOfYSymbol_ForXValue");
            // This value is assigned to UseIndexOfYSymbol_ForXValue even though the local variable
            // is named for X.
            if (nUseIndexOfYSymbol_ForXValue != null)
            {
                string useIndexOfXSymbol_ForXValue = nUseIndexOfYSymbol_ForXValue.Value;
                viewModel.UseIndexOfYSymbol_ForXValue = bool.Parse(useIndexOfXSymbol_ForXValue);
            }

            // PlotMode: Modo en el que se ploteará la grafica 
            XAttribute plotModeAttr = properties.Attribute("PlotMode");
            if (plotModeAttr != null)
            {
                string plotMode = plotModeAttr.Value;
                // The string is converted through Definitions.StrToEnum, so the saved text must
                // correspond to a PlotMode member.
                viewModel.PlotMode = Definitions.StrToEnum<PlotMode>(plotMode);
            }

            // BufferSize: Tamaño del buffer para guardar los datos ploteados
            XAttribute bufferSizeAttr = properties.Attribute("BufferSize");
            if (bufferSizeAttr != null)
            {
                string plotMode = bufferSizeAttr.Value;
                // The invariant culture keeps the layout readable under any locale; the value must
                // be an integer that fits in Int32, or the parse throws.
                viewModel.BufferSize = int.Parse(plotMode, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Tipo de plotModo de la grafica
            XAttribute plotModeTypeAttr = properties.Attribute("PlotModeType");
            if (plotModeTypeAttr != null)
            {
                string plotModeType = plotModeTypeAttr.Value;
                // PlotModeType is loaded after PlotMode and BufferSize; the viewModel setters
                // receive values in this order.
                viewModel.PlotModeType = Definitions.StrToEnum<PlotModeType>(plotModeType);
            }

            // Booleano que indica si se deberan borrar los datos ploteados a cada ciclo
            XAttribute eraseTraceAttr = properties.Attribute("EraseTrace");
            if (eraseTraceAttr != null)
            {
                string eraseTrace = eraseTraceAttr.Value;
                viewModel.EraseTrace = bool.Parse(eraseTrace);
            }

            // XAxisFrom: Valor minimo para el eje X
            XAttribute xAxisFrom = properties.Attribute("XAxisFrom");
            if (xAxisFrom != null)
            {
                string xAxisValue = xAxisFrom.Value;
                // The invariant culture means "0.5" is read correctly even on locales that use a
                // comma for decimals. From, To and Step are taken as they are, with no check that
                // From is less than To or that Step is positive.
                viewModel.XAxisFrom = double.Parse(xAxisValue, System.Globalization.CultureInfo.InvariantCulture);
            }

            // XAxisTo: Valor maximo para el eje X
            XAttribute xAxisTo = properties.Attribute("XAxisTo");
            if (xAxisTo != null)
            {
                string xAxisValue = xAxisTo.Value;
                viewModel.XAxisTo = double.Parse(xAxisValue, System.Globalization.CultureInfo.InvariantCulture);
            }

            // XAxisStep: Valor de steps del eje X
            XAttribute xAxisStep = properties.Attribute("XAxisStep");
            if (xAxisStep != null)
            {
                string xAxisValue = xAxisStep.Value;
                viewModel.XAxisStep = double.Parse(xAxisValue, System.Globalization.CultureInfo.InvariantCulture);
            }
  
            // UseLogarithmicScaleForXAxis: Booleano que indica si se usara escala de logaritmos para escalar el eje X 
            XAttribute nUseLogarithmicScaleForXAxis = properties.Attribute("UseLogarithmicScaleForXAxis");
            if (nUseLogarithmicScaleForXAxis != null)
            {
                string useLogarithmicScaleForXAxis = nUseLogarithmicScaleForXAxis.Value;
                // No check is made that the X range is positive when the logarithmic scale is
                // turned on.
                viewModel.UseLogarithmicScaleForXAxis = bool.Parse(useLogarithmicScaleForXAxis);
            }

            // XAxisTitle:  Titulo del eje X
            XAttribute nXAxisTitle = properties.Attribute("XAxisTitle");
            if (nXAxisTitle != null)
            {
                string xAxisTitle = nXAxisTitle.Value;
                viewModel.XAxisTitle = xAxisTitle;
            }

            // ShowMinorTicksForXAxis: Booleano que indica si se mostraran marcas en el eje X menos notorias
            XAttribute nShowMinorTicksForXAxis = properties.Attribute("ShowMinorTicksForXAxis");
            if (nShowMinorTicksForXAxis != null)
            {
                string showMinorTicksForXAxis = nShowMinorTicksForXAxis.Value;
                viewModel.ShowMinorTicksForXAxis = bool.Parse(showMinorTicksForXAxis);
            }

            // ShowMajorTicksForXAxis: Booleano que indica si se mostraran marcas en el eje X mas notorias
            XAttribute nShowMajorTicksForXAxis = properties.Attribute("ShowMajorTicksForXAxis");
            if (nShowMajorTicksForXAxis != null)
            {
                string showMajorTicksForXAxis = nShowMajorTicksForXAxis.Value;
                viewModel.ShowMajorTicksForXAxis = bool.Parse(showMajorTicksForXAxis);
            }

            // ShowMinorGridlinesForXAxis: Booleano que indica si se mostraran lineas menos notorias en el eje X 
            XAttribute nShowMinorGridlinesForXAxis = properties.Attribute("ShowMinorGridlinesForXAxis");
            if (nShowMinorGridlinesForXAxis != null)
            {
                string showMinorGridlinesForXAxis = nShowMinorGridlinesForXAxis.Value;
                viewModel.ShowMinorGridlinesForXAxis = bool.Parse(showMinorGridlinesForXAxis);
            }

            // ShowMajorGridlinesForXAxis: Booleano que indica si se mostraran marcas mas notorias en el eje X 
            XAttribute nShowMajorGridlinesForXAxis = properties.Attribute("ShowMajorGridlinesForXAxis");
            if (nShowMajorGridlinesForXAxis != null)
            {
                string showMajorGridlinesForXAxis = nShowMajorGridlinesForXAxis.Value;
                viewModel.ShowMajorGridlinesForXAxis = bool.Parse(showMajorGridlinesForXAxis);
            }

            // ShowGridStripesForXAxis: Booleano que indica si se mostraran las lineas de patron en el eje X 
            XAttribute nShowGridStripesForXAxis = properties.Attribute("ShowGridStripesForXAxis");
            if (nShowGridStripesForXAxis != null)
            {
                string showGridStripesForXAxis = nShowGridStripesForXAxis.Value;
                viewModel.ShowGridStripesForXAxis = bool.Parse(showGridStripesForXAxis);
            }

            //Apartados para el eje Y
            // ========================================================================

            // YAxisFrom: Valor minimo para el eje Y
            XAttribute yAxisFrom = properties.Attribute("YAxisFrom");
            if (yAxisFrom != null)
            {
                string xAxisValue = yAxisFrom.Value;
                // The Y range uses the same invariant-culture parsing and the same lack of
                // ordering checks as the X range.
                viewModel.YAxisFrom = double.Parse(xAxisValue, System.Globalization.CultureInfo.InvariantCulture);
            }

            // YAxisTo: Valor maximo para el eje Y
            XAttribute yAxisTo = properties.Attribute("YAxisTo");
            if (yAxisTo != null)
            {
                string xAxisValue = yAxisTo.Value;
                viewModel.YAxisTo = double.Parse(xAxisValue, System.Globalization.CultureInfo.InvariantCulture);
            }

            // YAxisStep: Valor de steps del eje Y
            XAttribute yAxisStep = properties.Attribute("YAxisStep");
            if (yAxisStep != null)
            {
                string xAxisValue = yAxisStep.Value;
                viewModel.YAxisStep = double.Parse(xAxisValue, System.Globalization.CultureInfo.InvariantCulture);
            }

            // UseLogarithmicScaleForYAxis: Booleano que indica si se usara escala de logaritmos para escalar el eje Y
            XAttribute nUseLogarithmicScaleForYAxis = properties.Attribute("UseLogarithmicScaleForYAxis");
            if (nUseLogarithmicScaleForYAxis != null)
            {
                string useLogarithmicScaleForYAxis = nUseLogarithmicScaleForYAxis.Value;
                viewModel.UseLogarithmicScaleForYAxis = bool.Parse(useLogarithmicScaleForYAxis);
            }

            // YAxisTitle:  Titulo del eje Y
            XAttribute nYAxisTitle = properties.Attribute("YAxisTitle");
            if (nYAxisTitle != null)
            {
                string yAxisTitle = nYAxisTitle.Value;
                viewModel.YAxisTitle = yAxisTitle;
            }

            // ShowMinorTicksForYAxis: Booleano que indica si se mostraran marcas en el eje Y menos notorias
            XAttribute nShowMinorTicksForYAxis = properties.Attribute("ShowMinorTicksForYAxis");
            if (nShowMinorTicksForYAxis != null)
            {
                string showMinorTicksForYAxis = nShowMinorTicksForYAxis.Value;
                viewModel.ShowMinorTicksForYAxis = bool.Parse(showMinorTicksForYAxis);
            }

            // ShowMajorTicksForYAxis: Booleano que indica si se mostraran marcas en el eje Y mas notorias
            XAttribute nShowMajorTicksForYAxis = properties.Attribute("ShowMajorTicksForYAxis");
            if (nShowMajorTicksForYAxis != null)
            {
                string showMajorTicksForYAxis = nShowMajorTicksForYAxis.Value;
                viewModel.ShowMajorTicksForYAxis = bool.Parse(showMajorTicksForYAxis);
            }

            // ShowMinorGridlinesForYAxis: Booleano que indica si se mostraran lineas menos notorias en el eje Y 
            XAttribute nShowMinorGridlinesForYAxis = properties.Attribute("ShowMinorGridlinesForYAxis");
            if (nShowMinorGridlinesForYAxis != null)
            {
                string showMinorGridlinesForYAxis = nShowMinorGridlinesForYAxis.Value;
                viewModel.ShowMinorGridlinesForYAxis = bool.Parse(showMinorGridlinesForYAxis);
            }

            // ShowMajorGridlinesForYAxis: Booleano que indica si se mostraran marcas mas notorias en el eje Y 
            XAttribute nShowMajorGridlinesForYAxis = properties.Attribute("ShowMajorGridlinesForYAxis");
            if (nShowMajorGridlinesForYAxis != null)
            {
                string showMajorGridlinesForYAxis = nShowMajorGridlinesForYAxis.Value;
                viewModel.ShowMajorGridlinesForYAxis = bool.Parse(showMajorGridlinesForYAxis);
            }

            // ShowGridStripesForYAxis: Booleano que indica si se mostraran las lineas de patron en el eje Y 
            XAttribute nShowGridStripesForYAxis = properties.Attribute("ShowGridStripesForYAxis");
            if (nShowGridStripesForYAxis != null)
            {
                string showGridStripesForYAxis = nShowGridStripesForYAxis.Value;
                viewModel.ShowGridStripesForYAxis = bool.Parse(showGridStripesForYAxis);
            }

            // ColorBrush: Color que se asignará a nuestra grafica
            XAttribute colorBrush = properties.Attribute("ColorBrush");
            if (colorBrush != null)
            {
                string colorBrushValue = colorBrush.Value;
                // ColorConverter accepts named colours and hex strings such as "#FF0000"; other
                // text throws. The brush must be assigned before SetColor, which is called only
                // when a colour was loaded.
                viewModel.ColorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorBrushValue));
                viewModel.SetColor();
            }

            // ShowTooltip: Booleano que indica si se se mostrará el tooltip cuando se pase el mouse por encima de la grafica
            XAttribute nShowTooltip = properties.Attribute("ShowTooltip");
            if (nShowTooltip != null)
            {
                string showTooltip = nShowTooltip.Value;
                viewModel.ShowTooltip = bool.Parse(showTooltip);
            }

            // ShowArea: Booleano que indica si se se mostrará  el area relleno de color en la grafica 
            XAttribute nShowArea = properties.Attribute("ShowArea");
            if (nShowArea != null)
            {
                string showArea = nShowArea.Value;
                viewModel.ShowArea = bool.Parse(showArea);
            }

            // ShowPoints: Booleano que indica si se mostrara cada punto dentro da grafica
            XAttribute nShowPoints = properties.Attribute("ShowPoints");
            if (nShowPoints != null)
            {
                string showPoints = nShowPoints.Value;
                viewModel.ShowPoints = bool.Parse(showPoints);
            }

            // ShowLine: Booleano que indica si se mostrara la linea de la grafica, estableciendo los puntos
            XAttribute nShowLine = properties.Attribute("ShowLine");
            if (nShowLine != null)
            {
                string showLine = nShowLine.Value;
                viewModel.ShowLine = bool.Parse(showLine);
            }

            // Called once at the end so the view model can refresh after all properties are in
            // place, rather than once per property.
            viewModel.ReloadProperties();
        }
        #endregion

        #endregion
    }
}
