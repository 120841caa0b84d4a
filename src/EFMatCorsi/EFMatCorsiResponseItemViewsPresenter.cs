/*
 * Declares an empty presenter class with no members or behaviour.
 */
namespace EFMatCorsi
{
    public class EFMatCorsiResponseItemViewsPresenter
    {
    }
}
