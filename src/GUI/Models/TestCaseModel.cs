/*
 * Bindable test case with an id, a target count and its filters. Id and NumberGoal notify only on
 * change, while Filters never notifies. Copying clones each filter, so edits to a copy leave the
 * source filters untouched.
 */
using System;
using System.Linq;

namespace LDDC.GUI.Models
{
    public class TestCaseModel : ModelBase, ICloneable
    {
        #region Constructors

        public TestCaseModel()
        {

        }

        public TestCaseModel(TestCaseModel source)
            : base()
        {
            Id = source.Id;
            NumberGoal = source.NumberGoal;

            // A source without filters gives a copy whose Filters is also null, not an empty list.
            if (source.Filters != null)
            {
                Filters = new TestCaseFilterCollection();
                // Each cloned filter has its Value turned into a string.
                Filters.AddRange(source.Filters.Select(f => (TestCaseFilterModel)f.Clone()));
            }
        }

        #endregion

        #region Fields

        private int id;
        private int numberGoal;

        #endregion

        #region Properties

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }
        }

        public int NumberGoal
        {
            get
            {
                return numberGoal;
            }
            set
            {
                if (numberGoal != value)
                {
                    numberGoal = value;
                    OnPropertyChanged(nameof(NumberGoal));
                }
            }
        }

        public TestCaseFilterCollection Filters { get; set; }

        #endregion

        public object Clone()
        {
            // Returns object, so callers cast the result back to TestCaseModel.
            return new TestCaseModel(this);
        }
    }
}
