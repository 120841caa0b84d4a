/*
 * Declares an empty class with no fields or methods.
 */
namespace JALVOTIA
{
    public class JalvotiaIntroView {
        
    }
}
