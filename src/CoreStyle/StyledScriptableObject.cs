/*
 * Declares an empty class with no fields or methods.
 */
namespace CoreStyle
{
    public class StyledScriptableObject
    {
	}
}
