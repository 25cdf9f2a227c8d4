/*
 * Declares the kinds of area and a one-member identity enum.
 */
namespace Entity
{
    public enum AreaTypes
    {
        Meeting,
        Office
    }

    public enum Identity
    {
        写字间客户端
    }
}
