/*
 * Declares an empty class that has no members at all.
 */
namespace CymeTro.RenvaLin
{
    public class COptions
    {
    }
}
