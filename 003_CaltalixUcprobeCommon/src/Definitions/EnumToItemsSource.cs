namespace Caltalix.Ucprobe.Common.Definitions {
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Markup;

    /// <summary>
    /// Provides functionality for XAML size markup extension to help to populate combobox.
    /// </summary>
    public class EnumToItemsSource : MarkupExtension {
        /// <summary>
        /// Enum type given in XAML; it is not checked here, so a non-enum type fails only when the
        /// value is first provided.
        /// </summary>
        private readonly Type _enumType;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumToItemsSource"/> class.
        /// </summary>
        /// <param name="enumType">
        /// Name of the enum to process.
        /// </param>
        public EnumToItemsSource(Type enumType) {
            _enumType = enumType;
        }

        /// <summary>
        /// Provides enums list for XAML file for combobox.
        /// </summary>
        /// <param name="serviceProvider">
        /// Local service provider.
        /// </param>
        /// <returns>
        /// List of enums.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider) {
            // Items come in the enum's underlying numeric order, not source order, and one item is
            // built per declared value, so aliases with the same number show twice.
            return Enum.GetValues(_enumType)
                .Cast<object>()
                .Select(
                    enumValue =>
                    new EnumMember {
                        Value = enumValue,
                        Description = GetDescription((Enum)enumValue)
                    }).ToArray();
        }

        /// <summary>
        /// Falls back to the member name when no Description attribute exists, so undecorated enums
        /// still show readable text.
        /// </summary>
        private string GetDescription(Enum value) {
            // GetField returns null for a value that is not a named member, such as a combined
            // flag, and the call after it then throws.
            var attr = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
            return attr == null ? value.ToString() : attr.Description;
        }

        /// <summary>
        /// Model for enum.
        /// </summary>
        public class EnumMember {
            /// <summary>
            /// Gets or sets description.
            /// </summary>
            public string Description { get; set; }

            /// <summary>
            /// Gets or sets value.
            /// </summary>
            public object Value { get; set; }
        }
    }
}
