/*
 * Declares an empty class with no fields or methods.
 */
namespace SelroZa
{
public class GameValuesClass
{
}
}
