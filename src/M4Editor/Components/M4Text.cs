/*
 * Pairs a text string with an M4TextReference field in one struct.
 */
namespace M4Editor.Components
{
    public struct M4Text
    {
        public M4TextReference reference;
        public string text;
    }
}
