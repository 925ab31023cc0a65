// Stand-in for Telerik UI for WPF (Telerik.Windows.Data): filter descriptors and the queryable
// collection view, kept as data holders; the stand-in grids do not apply them.
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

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
    }

    public class FilterDescriptorCollection : Collection<IFilterDescriptor>
    {
    }

    /// <summary>A collection view over any sequence, with filter descriptors.</summary>
    public class QueryableCollectionView : ListCollectionView
    {
        public QueryableCollectionView(IEnumerable sourceCollection)
            : base(sourceCollection as IList ?? sourceCollection.Cast<object>().ToList())
        {
        }

        public FilterDescriptorCollection FilterDescriptors { get; } = new FilterDescriptorCollection();
    }
}
