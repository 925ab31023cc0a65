// Stand-in for Telerik UI for WPF (Telerik.Windows.Data): filter descriptors and the queryable
// collection view. A FilterDescriptor keeps the items whose member (a property path such as "Path"
// or "IsRowVisible") compares with its Value by its operator (Contains, IsEqualTo, ...; text
// compares ignore case unless IsCaseSensitive). A FilterDescriptorCollection tells its owner when
// it changes: the stand-in grids (RadGridView, RadTreeListView) and QueryableCollectionView then
// show only the items that pass every descriptor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;

[assembly: InternalsVisibleTo("Telerik.Windows.Controls.GridView")]

namespace Telerik.Windows.Data
{
    public enum FilterOperator
    {
        IsLessThan,
        IsLessThanOrEqualTo,
        IsEqualTo,
        IsNotEqualTo,
        IsGreaterThanOrEqualTo,
        IsGreaterThan,
        StartsWith,
        EndsWith,
        Contains,
        DoesNotContain,
        IsContainedIn,
        IsNotContainedIn,
        IsNull,
        IsNotNull,
        IsEmpty,
        IsNotEmpty
    }

    public interface IFilterDescriptor
    {
    }

    /// <summary>Compares one member of each item with a value.</summary>
    public class FilterDescriptor : IFilterDescriptor
    {
        public FilterDescriptor()
        {
        }

        public FilterDescriptor(string member, FilterOperator filterOperator, object filterValue)
            : this(member, filterOperator, filterValue, false)
        {
        }

        public FilterDescriptor(string member, FilterOperator filterOperator, object filterValue, bool isCaseSensitive)
        {
            Member = member;
            Operator = filterOperator;
            Value = filterValue;
            IsCaseSensitive = isCaseSensitive;
        }

        public string Member { get; set; }

        public FilterOperator Operator { get; set; }

        public object Value { get; set; }

        public bool IsCaseSensitive { get; set; }

        /// <summary>Whether the item's member compares with Value by Operator.</summary>
        internal bool Passes(object item)
        {
            object value = MemberAccess.GetValue(item, Member);
            StringComparison comparison = IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            switch (Operator)
            {
                case FilterOperator.IsNull:
                    return value == null;
                case FilterOperator.IsNotNull:
                    return value != null;
                case FilterOperator.IsEmpty:
                    return Text(value).Length == 0;
                case FilterOperator.IsNotEmpty:
                    return Text(value).Length != 0;
                case FilterOperator.StartsWith:
                    return Text(value).StartsWith(Text(Value), comparison);
                case FilterOperator.EndsWith:
                    return Text(value).EndsWith(Text(Value), comparison);
                case FilterOperator.Contains:
                    return Text(value).IndexOf(Text(Value), comparison) >= 0;
                case FilterOperator.DoesNotContain:
                    return Text(value).IndexOf(Text(Value), comparison) < 0;
                case FilterOperator.IsContainedIn:
                    return Text(Value).IndexOf(Text(value), comparison) >= 0;
                case FilterOperator.IsNotContainedIn:
                    return Text(Value).IndexOf(Text(value), comparison) < 0;
                case FilterOperator.IsEqualTo:
                    return Compare(value, Value, comparison) == 0;
                case FilterOperator.IsNotEqualTo:
                    return Compare(value, Value, comparison) != 0;
                case FilterOperator.IsLessThan:
                    return Compare(value, Value, comparison) < 0;
                case FilterOperator.IsLessThanOrEqualTo:
                    return Compare(value, Value, comparison) <= 0;
                case FilterOperator.IsGreaterThan:
                    return Compare(value, Value, comparison) > 0;
                case FilterOperator.IsGreaterThanOrEqualTo:
                    return Compare(value, Value, comparison) >= 0;
                default:
                    return true;
            }
        }

        private static string Text(object value) => value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;

        /// <summary>
        /// Compares the member's value with the filter value taken as the member's type (so "True"
        /// equals a bool true and "12" an int 12); values that do not convert compare as text.
        /// Null when the two are neither equal nor ordered.
        /// </summary>
        private static int? Compare(object value, object filterValue, StringComparison comparison)
        {
            if (value == null || filterValue == null)
            {
                return value == null && filterValue == null ? 0 : (int?)null;
            }

            if (value is string || !TryConvert(filterValue, value.GetType(), out object converted))
            {
                return Math.Sign(string.Compare(Text(value), Text(filterValue), comparison));
            }

            if (Equals(value, converted))
            {
                return 0;
            }

            if (value is IComparable comparable)
            {
                try
                {
                    return Math.Sign(comparable.CompareTo(converted));
                }
                catch (ArgumentException)
                {
                }
            }

            return null;
        }

        private static bool TryConvert(object value, Type type, out object converted)
        {
            converted = value;
            if (type.IsInstanceOfType(value))
            {
                return true;
            }

            try
            {
                if (value is string text)
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(type);
                    if (converter.CanConvertFrom(typeof(string)))
                    {
                        converted = converter.ConvertFromInvariantString(text);
                        return true;
                    }
                }
                else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                {
                    converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }
    }

    /// <summary>The filters of a grid or view; an item shows when it passes every one. Raises CollectionChanged on each change.</summary>
    public class FilterDescriptorCollection : ObservableCollection<IFilterDescriptor>
    {
        /// <summary>Whether the item passes every descriptor (descriptors of other kinds pass all items).</summary>
        internal bool Passes(object item)
        {
            foreach (IFilterDescriptor descriptor in this)
            {
                if (descriptor is FilterDescriptor filter && !filter.Passes(item))
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>A collection view over any sequence, showing the items that pass its filter descriptors.</summary>
    public class QueryableCollectionView : ListCollectionView
    {
        public QueryableCollectionView(IEnumerable sourceCollection)
            : base(sourceCollection as IList ?? sourceCollection.Cast<object>().ToList())
        {
            FilterDescriptors.CollectionChanged += (s, e) => ApplyOwnFilters();
        }

        public FilterDescriptorCollection FilterDescriptors { get; } = new FilterDescriptorCollection();

        /// <summary>Whether the item passes this view's own descriptors.</summary>
        internal bool PassesOwnFilters(object item) => FilterDescriptors.Passes(item);

        /// <summary>Filters the view by its own descriptors (no filter when there are none).</summary>
        internal void ApplyOwnFilters()
        {
            Filter = FilterDescriptors.Count == 0 ? null : new Predicate<object>(PassesOwnFilters);
        }
    }

    /// <summary>Reads a property path ("Name", "Parent.Name") of an item, as a binding would.</summary>
    internal static class MemberAccess
    {
        private static readonly Dictionary<Type, PropertyDescriptorCollection> Properties = new Dictionary<Type, PropertyDescriptorCollection>();

        /// <summary>The value at the path, or null when a step is missing, null or throws. An empty path gives the item.</summary>
        internal static object GetValue(object item, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return item;
            }

            object current = item;
            foreach (string step in path.Split('.'))
            {
                if (current == null)
                {
                    return null;
                }

                PropertyDescriptor property = PropertiesOf(current)[step.Trim()];
                if (property == null)
                {
                    return null;
                }

                try
                {
                    current = property.GetValue(current);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return current;
        }

        private static PropertyDescriptorCollection PropertiesOf(object item)
        {
            if (item is ICustomTypeDescriptor)
            {
                return TypeDescriptor.GetProperties(item);
            }

            Type type = item.GetType();
            lock (Properties)
            {
                if (!Properties.TryGetValue(type, out PropertyDescriptorCollection properties))
                {
                    properties = TypeDescriptor.GetProperties(type);
                    Properties.Add(type, properties);
                }

                return properties;
            }
        }
    }
}
