/*
 * Builds the grid column that edits one filter, choosing its kind from the data type. Every column
 * binds to Filters[path].Value, the string indexer of TestCaseFilterCollection, so each row edits
 * the filter whose name equals the path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LDDC.Enums;
using LDDC.GUI.Columns;
using LDDC.GUI.Models;
using LDDC.Helpers;
using LDDC.Types;

namespace LDDC.GUI.Extensions
{
    public static class TestCaseFilterColumnExtensions
    {
        public static DataGridColumn ToDataGridColumn(this TestCaseFilterColumn filterColumn)
        {
            switch (filterColumn.DataType)
            {
                case ColumnType.List:
                    // An empty first entry lets the user leave the filter unset.
                    var items = new List<FilterListItem>
                    {
                        new FilterListItem { Name = string.Empty, Value = string.Empty }
                    };
                    // Single throws unless exactly one list in HList.Collection has the enum
                    // member's name.
                    items.AddRange(HList.Collection.Single(l => l.Name == filterColumn.ListType.ToString()).Items);

                    // Both display and selected value use the item's Name, so the filter stores
                    // the name, not the item's Value.
                    return new DataGridComboBoxColumn
                    {
                        Header                 = filterColumn.Header,

                        SelectedValueBinding   = new Binding { Path = new PropertyPath($"Filters[{filterColumn.BindingPath}].Value") },
                        ItemsSource            = items,
                        DisplayMemberPath      = nameof(FilterListItem.Name),
                        SelectedValuePath      = nameof(FilterListItem.Name)
                    };

                case ColumnType.Date:
                case ColumnType.Decimal:
                case ColumnType.Number:
                case ColumnType.String:
                    // Date, decimal, number and string share one path; HasRange alone picks a
                    // plain text column or a range column.
                    if (!filterColumn.HasRange)
                    {
                        return new DataGridTextColumn
                        {
                            Header = filterColumn.Header,
                            Binding = new Binding { Path = new PropertyPath($"Filters[{filterColumn.BindingPath}].Value") }
                        };
                    }
                    else
                    {
                        return new RangeFilterColumn($"Filters[{filterColumn.BindingPath}].Value")
                        {
                            Header = filterColumn.Header
                        };
                    }

                default:
                    // Reached only for an integer outside the five ColumnType members.
                    throw new InvalidOperationException("DataType is out of valid range.");
            }
        }
    }
}
