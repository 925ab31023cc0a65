/*
 * Font-family picker control that binds to its own properties. The constructor loads the
 * registered font set from Definitions and makes the control its own DataContext before the XAML
 * is built. A separate method can fill InstalledFonts from the system's installed families.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Caltalix.Ucprobe.Infrastructure.Model;


namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Interaction logic for CustomFontFamiliesPicker.xaml
    /// </summary>
    public partial class CustomFontFamiliesPicker
    {
        public CustomFontFamiliesPicker()
        {
            // RegisteredFamilyFonts has no change notification here, so it is filled before
            // InitializeComponent; bindings made while the XAML loads then find it already set.
            InitRegisteredFonts();
            DataContext = this;
            InitializeComponent();
        }

        #region Properties
        [CLSCompliant(false)]
        public RegisteredFonts RegisteredFamilyFonts { get; set; }

        /// <summary>
        /// Stays null until InitFonts runs.
        /// </summary>
        public List<FontFamily> InstalledFonts { get; set; }
        #endregion

        #region Methods
        
        //Attempts to find all installed fonts in the system.
        private void InitFonts()
        {
            var fonts = new InstalledFontCollection();
            if(fonts == null)
            {
                return;
            }
            // A new list is made on each call, so calling again replaces the earlier entries
            // rather than appending to them.
            InstalledFonts = new List<FontFamily>();
            foreach(var installedfont in fonts.Families)
            {
                var name = installedfont.Name;
                var converter = new FontFamilyConverter();
                // Each system family name is converted into a WPF FontFamily; if the result is not
                // a FontFamily, the as cast adds null.
                InstalledFonts.Add(converter.ConvertFromString(name) as FontFamily);
            }
        }

        private void InitRegisteredFonts()
        {
            RegisteredFamilyFonts = Definitions.GetRegisteredFonts();
        }
        #endregion

    }
}
