/*
 * Edits a numeric range filter in two text boxes and stores it in FilterValue as one string:
 * min|max when both parse, a single number when only one does, or empty. Each box's text change
 * parses to a nullable decimal and, when that differs from the current bound, rebuilds
 * FilterValue. On load, SetMinMaxValues splits the stored string back into the boxes, and those
 * text changes run the same path.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace LDDC.GUI.Views.EditDataset
{
    public partial class RangeFilterEditingCell : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// A dependency property, so FilterValue can be a binding target; the value is held as
        /// object and read back through ToString.
        /// </summary>
        public static readonly DependencyProperty FilterValueProperty =
            DependencyProperty.Register(nameof(FilterValue), typeof(object), typeof(RangeFilterEditingCell));

        private decimal? minValue;
        private decimal? maxValue;

        public RangeFilterEditingCell()
            => InitializeComponent();

        public object FilterValue
        {
            get => GetValue(FilterValueProperty);
            set
            {
                SetValue(FilterValueProperty, value);
                // Raised only when the value is set through this wrapper; a binding that writes
                // the dependency property directly skips it.
                OnPropertyChanged();
            }
        }

        public decimal? MinValue
        {
            get => minValue;
            set
            {
                // Equal values return early, so edits that parse to the same number, or repeated
                // unparsable text giving null, leave FilterValue as it is.
                if (minValue == value)
                    return;

                minValue = value;
                UpdateFilterValue();
            }
        }

        public decimal? MaxValue
        {
            get => maxValue;
            set
            {
                if (maxValue == value)
                    return;

                maxValue = value;
                UpdateFilterValue();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void SetMinMaxValues()
        {
            var filterValueString = FilterValue?.ToString() ?? string.Empty;
            if (string.IsNullOrEmpty(filterValueString))
                return;

            // A single number goes to the minimum box only, so "25" or "2.5" loads as min and an
            // empty max.
            var singleNumber = decimal.TryParse(filterValueString, out _);
            var containsDelimiter = filterValueString.Contains('|');
            if (singleNumber)
            {
                tbMinValue.Text = filterValueString;
            }
            else if (containsDelimiter)
            {
                var values = filterValueString.Split('|');
                // A string with more than one '|' splits into more than two parts and loads
                // nothing.
                if (values.Length == 2)
                {
                    tbMinValue.Text = values[0];
                    tbMaxValue.Text = values[1];
                }
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        /// <summary>
        /// When neither bound parses, FilterValue is cleared, so the filter can be removed.
        /// </summary>
        private void UpdateFilterValue()
        {
            var minHasValue = MinValue.HasValue;
            var maxHasValue = MaxValue.HasValue;

            if (minHasValue && maxHasValue)
            {
                // For example, min 10 and max 20 give "10|20", and min 10 alone gives "10".
                FilterValue = $"{MinValue}|{MaxValue}";
            }
            else if (minHasValue)
            {
                FilterValue = $"{MinValue}";
            }
            else if (maxHasValue)
            {
                FilterValue = $"{MaxValue}";
            }
            else
            {
                FilterValue = string.Empty;
            }
        }

        private void TbMinValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Parses with the current culture; empty or non-numeric text sets null, which drops
            // that bound from FilterValue.
            if (decimal.TryParse(tbMinValue.Text, out var value))
            {
                MinValue = value;
            }
            else
            {
                MinValue = null;
            }
        }

        private void TbMaxValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (decimal.TryParse(tbMaxValue.Text, out var value))
            {
                MaxValue = value;
            }
            else
            {
                MaxValue = null;
            }
        }

        private void EditingCellLoaded(object sender, EventArgs args)
            => SetMinMaxValues();
    }
}
