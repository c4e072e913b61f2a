/*
 * Gives WordAbstractBehaviour a concrete component type with no members of its own.
 */
namespace Vuforia
{
    public class WordBehaviour : WordAbstractBehaviour
    {
    }
}
