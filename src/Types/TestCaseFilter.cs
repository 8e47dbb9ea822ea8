/*
 * A name/value filter pair; Dataset builds these with Name "name" and a policy number as Value.
 */
namespace LDDC.Types
{
    public class TestCaseFilter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
