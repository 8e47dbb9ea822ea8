/*
 * Callback signature that carries a newly added filter column.
 */
using LDDC.GUI.Models;

namespace LDDC.GUI.ViewModels.EditDataset
{
    public delegate void TestCaseFilterColumnAdded(TestCaseFilterColumn filterColumn);
}
