namespace Entity
{
    /// <summary>
    /// Payload of message 4004 (voice call); the code reads none of its fields.
    /// </summary>
    public class RECEIVE4004
    {
    }
}
