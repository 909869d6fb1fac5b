/*
 * Declares an empty class with no members in this namespace.
 */
namespace SilverlightApplication14
{
    class RadTreeListView
    {
    }
}
