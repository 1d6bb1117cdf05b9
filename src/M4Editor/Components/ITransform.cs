/*
 * Contract for types that refresh their transform data on request.
 */
namespace M4Editor.Components
{
    public interface ITransform
    {
        void UpdateTransformData();
    }
}
