/*
 * Declares an empty class with no members in this namespace.
 */
namespace CymeTro.RenvaLin
{
    public class CBBAdvancedOptions
    {
    }
}
