/*
 * Declares an empty class with no fields or methods.
 */
namespace CymeTro.RenvaLin
{
    public class CBBInsertOption
    {
    }
}
