/*
 * Holds the bindable state of one diagram node: outline, fill, opacity, label text and font
 * settings, per-operation permission flags, and the probe symbols the node displays. Every
 * property setter stores its value through the base Set helper except IsLocked, which stores the
 * value, calls the overridable SetLock hook and then raises its own change notification. SetLock
 * and the four *_Allowed queries are virtual, so a derived class overrides them to change
 * behaviour; here SetLock does nothing and each query answers false.
 */
namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Caltalix.Ucprobe.Symbols.Common.Definition;
    using System.Windows;
    using System.Windows.Media;
    using Syncfusion.UI.Xaml.Diagram;
    using Syncfusion.UI.Xaml.Diagram.Controls;

    /// <summary>
    /// A node of a screen diagram.
    /// </summary>
    public class NodeVM : NodeViewModel, DiagramObject
    {
        private Brush stroke;
        private double thickness;
        private string dashDot;
        private Style style;
        private double opacity;
        private string label;
        private ContentEditorMode labelMode;
        private FontFamily font;
        private int fontSize;
        private FontWeight fontWeight;
        private TextDecorationCollection decoration;
        private FontStyle fontStyle;
        private bool bold;
        private bool underLine;
        private bool strike;
        private bool italic;
        private TextAlignment textAlignment;
        private HorizontalAlignment labelHAlign;
        private VerticalAlignment labelVAlign;
        private Thickness labelMargin;
        private Brush labelBackground;
        private Brush labelForeground;
        private string name;
        private Visibility visibility;
        private Brush fill;
        private bool isLocked;
        /// <summary>
        /// The seven Allow flags start true, so a new node permits deleting, dragging, moving, port
        /// dragging, resizing, rotating and selecting until one of the flags is cleared.
        /// </summary>
        private bool allowDelete = true;
        private bool allowDrag = true;
        private bool allowMove = true;
        private bool allowPortDrag = true;
        private bool allowResize = true;
        private bool allowRotate = true;
        private bool allowSelect = true;
        private bool isInRuntimeMode;
        private bool aspectRatio;
        /// <summary>
        /// Starts as an empty collection so callers can add symbols without a null check; the
        /// setter can still replace the whole collection, including with null.
        /// </summary>
        private ObservableCollection<ProbeSymbol> symbols = new ObservableCollection<ProbeSymbol>();

        /// <summary>
        /// Each node carries one label, which the node and the diagram read as a LabelVM, and a
        /// port collection, which the diagram walks when a node is dropped.
        /// </summary>
        public NodeVM()
        {
            // The annotation list starts with exactly one LabelVM, so code that reads the first
            // annotation as a LabelVM finds one on every newly built node.
            Annotations = new List<IAnnotation> { new LabelVM() };
            // Ports is created as an ObservableCollection of NodePortViewModel so that the cast in
            // PortsE succeeds; assigning Ports a collection of another type later makes PortsE
            // return null.
            Ports = new ObservableCollection<NodePortViewModel>();
        }

        public bool AllowSelect { get { return allowSelect; } set { Set(ref allowSelect, value); } }

        /// <summary>
        /// True while the application runs (the node shows live values and is not edited).
        /// </summary>
        public bool IsInRuntimeMode { get { return isInRuntimeMode; } set { Set(ref isInRuntimeMode, value); } }

        /// <summary>
        /// Keeps width and height in proportion when the node is resized.
        /// </summary>
        public bool AspectRatio { get { return aspectRatio; } set { Set(ref aspectRatio, value); } }

        /// <summary>
        /// The symbols whose values the node shows.
        /// </summary>
        public ObservableCollection<ProbeSymbol> Symbols { get { return symbols; } set { Set(ref symbols, value); } }

        public Brush Stroke { get { return stroke; } set { Set(ref stroke, value); } }

        public double Thickness { get { return thickness; } set { Set(ref thickness, value); } }

        public string DashDot { get { return dashDot; } set { Set(ref dashDot, value); } }

        public Style Style { get { return style; } set { Set(ref style, value); } }

        public double Opacity { get { return opacity; } set { Set(ref opacity, value); } }

        /// <summary>
        /// The label text is stored here on the node; nothing in this class copies it into the
        /// LabelVM annotation or reads it back.
        /// </summary>
        public string Label { get { return label; } set { Set(ref label, value); } }

        public ContentEditorMode LabelMode { get { return labelMode; } set { Set(ref labelMode, value); } }

        public FontFamily Font { get { return font; } set { Set(ref font, value); } }

        public int FontSize { get { return fontSize; } set { Set(ref fontSize, value); } }

        public FontWeight FontWeight { get { return fontWeight; } set { Set(ref fontWeight, value); } }

        public TextDecorationCollection Decoration { get { return decoration; } set { Set(ref decoration, value); } }

        public FontStyle FontStyle { get { return fontStyle; } set { Set(ref fontStyle, value); } }

        /// <summary>
        /// Bold, UnderLine, Strike and Italic are stored independently of FontWeight, Decoration
        /// and FontStyle; setting one of these flags does not change the matching font property in
        /// this class.
        /// </summary>
        public bool Bold { get { return bold; } set { Set(ref bold, value); } }

        public bool UnderLine { get { return underLine; } set { Set(ref underLine, value); } }

        public bool Strike { get { return strike; } set { Set(ref strike, value); } }

        public bool Italic { get { return italic; } set { Set(ref italic, value); } }

        public TextAlignment TextAlignment { get { return textAlignment; } set { Set(ref textAlignment, value); } }

        public HorizontalAlignment LabelHAlign { get { return labelHAlign; } set { Set(ref labelHAlign, value); } }

        public VerticalAlignment LabelVAlign { get { return labelVAlign; } set { Set(ref labelVAlign, value); } }

        public Thickness LabelMargin { get { return labelMargin; } set { Set(ref labelMargin, value); } }

        public Brush LabelBackground { get { return labelBackground; } set { Set(ref labelBackground, value); } }

        public Brush LabelForeground { get { return labelForeground; } set { Set(ref labelForeground, value); } }

        public string Name { get { return name; } set { Set(ref name, value); } }

        /// <summary>
        /// A typed view of Ports for bindings that need the concrete collection; it has no setter
        /// and holds no state of its own.
        /// </summary>
        public ObservableCollection<NodePortViewModel> PortsE { get { return Ports as ObservableCollection<NodePortViewModel>; } }

        public Visibility Visibility { get { return visibility; } set { Set(ref visibility, value); } }

        public Brush Fill { get { return fill; } set { Set(ref fill, value); } }

        /// <summary>
        /// A locked item keeps its place and size; SetLock applies the change.
        /// </summary>
        public bool IsLocked
        {
            get { return isLocked; }
            set
            {
                // The field is written before SetLock runs, so an override of SetLock reads the
                // new value through IsLocked.
                isLocked = value;
                SetLock();
                // The notification is raised on every assignment, even an unchanged value, and
                // only after SetLock has adjusted the editing flags, so listeners see those flags
                // already updated.
                OnPropertyChanged(nameof(IsLocked));
            }
        }

        public bool AllowDelete { get { return allowDelete; } set { Set(ref allowDelete, value); } }

        public bool AllowDrag { get { return allowDrag; } set { Set(ref allowDrag, value); } }

        public bool AllowMove { get { return allowMove; } set { Set(ref allowMove, value); } }

        public bool AllowPortDrag { get { return allowPortDrag; } set { Set(ref allowPortDrag, value); } }

        public bool AllowResize { get { return allowResize; } set { Set(ref allowResize, value); } }

        public bool AllowRotate { get { return allowRotate; } set { Set(ref allowRotate, value); } }

        /// <summary>
        /// Applies IsLocked to the item's editing flags.
        /// </summary>
        protected virtual void SetLock()
        {
        }

        /// <summary>
        /// The base node answers false to each capability query; a class derived from NodeVM
        /// overrides one of them to return true for its kind of node.
        /// </summary>
        public virtual bool IsSymbolsManager_Allowed()
        {
            return false;
        }

        public virtual bool IsPropertiesEditor_Allowed()
        {
            return false;
        }

        public virtual bool IsRangeAndColors_Allowed()
        {
            return false;
        }

        public virtual bool IsGraphSeries_Allowed()
        {
            return false;
        }
    }
}
