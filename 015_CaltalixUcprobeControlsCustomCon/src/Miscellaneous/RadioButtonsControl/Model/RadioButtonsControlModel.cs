using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RadioButtonsControl.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RadioButtonsControl.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RadioButtonsControl;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RadioButtonsControl.Model
{
    //! Radio button control from miscellaneous category in control library Class
    /*!
     * \class RadioButtonsControlModel
     * \version 1.0.0
     * \date Aug 2014
    */
    public class RadioButtonsControlModel : CustomControl
    {
        
        /// <summary>
        /// Gets the object prefix.
        /// </summary>
        /// <returns></returns>
        public override string GetObjectPrefix()
        {
            return "RadioButtonsControl";
        }

        /// <summary>
        /// Called when [control loaded].
        /// This function is used to initialize control. Called from UC probe.
        /// <param name="node">(XElement)xml node from project file to parse parameters from.</param>
        /// </summary>
        public override void OnControlLoaded(XElement node)
        {
            ControlViewModel.InitColorStopsCollection();
            if (node != null)
            {
                SetNodeProperties(node, ControlViewModel);
            }
        }

        /// <summary>
        /// Called when [size changed].
        /// If any modification is required when control size changes it will override this class.
        /// </summary>
        /// <param name="newSize">The new size.</param>
        public override void OnSizeChanged(Size newSize)
        {
            base.OnSizeChanged(newSize);
        }

        /// <summary>
        /// Sets the node properties from saved UCP file.
        /// </summary>
        /// <param name="node">(XElement)xml node from project file to parse parameters from.</param>
        /// <param name="viewModel">(RadioButtonsControlViewModel)View model of control.</param>
        private void SetNodeProperties(XElement node, IControlViewModel viewModel)
        {
            var thisView = viewModel.ControlView as RadioButtonsControlView;
            thisView.Height = (viewModel.ControlModel.GetNode() as Infrastructure.ViewModel.Diagram.NodeVM).UnitHeight;
            thisView.Width = (viewModel.ControlModel.GetNode() as Infrastructure.ViewModel.Diagram.NodeVM).UnitWidth;
            var innerContent = node.Element(XNamespace.None + "innercontent");
            if (innerContent != null)
            {
                var content = innerContent.Element(XNamespace.None + "content");

                if (content != null)
                {
                    var def = content.Element(XNamespace.None + "definitions");
                    if (def != null)
                    {
                        //Load RadioButtons from node
                        try
                        {
                            byte[] array = Convert.FromBase64String(def.Attribute("RadioButtons").Value);
                            MemoryStream stream = new MemoryStream();
                            stream.Write(array, 0, array.Length);
                            stream.Seek(0, System.IO.SeekOrigin.Begin);
                            BinaryFormatter bf = new BinaryFormatter();
                            bf.Binder = new RadioOptionBinder();
                            RadioOptionSerializable[] RadioButtonsOptionsSerializable = bf.Deserialize(stream) as RadioOptionSerializable[];
                            (ControlViewModel as RadioButtonsControlViewModel).RadioButtons.Clear();
                            foreach (var item in RadioButtonsOptionsSerializable)
                            {
                                (ControlViewModel as RadioButtonsControlViewModel).RadioButtons.Add(new RadioOption(item, RegisteredName));
                            }
                        }
                        catch { }
                        //Load ColumnWidth from node
                        try
                        {
                            (ControlViewModel as RadioButtonsControlViewModel).ColumnWidth = int.Parse(def.Attribute("ColumnWidth").Value);
                        }
                        catch { }
                        //Load Title from node
                        try
                        {
                            (ControlViewModel as RadioButtonsControlViewModel).Title = def.Attribute("Title").Value;
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Restricts deserialized radio button data to the option types and simple values.
        /// </summary>
        private sealed class RadioOptionBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type != null)
                {
                    var elementType = type.IsArray ? type.GetElementType() : type;
                    if (elementType.Assembly == typeof(RadioOptionSerializable).Assembly
                        || elementType.IsPrimitive || elementType.IsEnum
                        || elementType == typeof(string) || elementType == typeof(decimal) || elementType == typeof(DateTime))
                    {
                        return type;
                    }
                }
                throw new SerializationException("Type not allowed: " + typeName);
            }
        }
    }
}
