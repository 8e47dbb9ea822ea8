/*
 * Bindable name/value pair for one filter. Both properties raise PropertyChanged only when the new
 * value differs, and the copy constructors and Clone produce a model whose Value is a fresh
 * string.
 */
using System;
using LDDC.GUI.Models;

namespace LDDC.GUI.Models
{
    public class TestCaseFilterModel : ModelBase, ICloneable
    {
        #region Fields

        private string name;
        private object value;

        #endregion

        #region Constructors

        public TestCaseFilterModel()
            : base()
        {

        }

        /// <summary>
        /// string.Copy throws on null, so the source filter needs a non-null name and value.
        /// </summary>
        public TestCaseFilterModel(Types.TestCaseFilter testCaseFilter)
            : base()
        {
            Name  = string.Copy(testCaseFilter.Name);
            Value = string.Copy(testCaseFilter.Value);
        }

        /// <summary>
        /// The copy keeps Value as the string form of the source value, whatever its original type;
        /// a null value becomes empty.
        /// </summary>
        public TestCaseFilterModel(TestCaseFilterModel source)
            : base()
        {
            // Name must be non-null for string.Copy; only Value is guarded against null.
            Name  = string.Copy(source.Name);
            Value = string.Copy(source.Value?.ToString() ?? string.Empty);
        }

        #endregion

        #region Properties

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                // This compares object references, so an equal string in another instance, or any
                // boxed number, still counts as a change and notifies.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged(nameof(Value));
                }
            }
        }

        #endregion

        #region Methods

        public object Clone()
        {
            // Goes through the copy constructor, so a clone's Value is always a string.
            return new TestCaseFilterModel(this);
        }

        #endregion
    }
}
